/*
 * Converts between a six-byte BCD device ID and a four-byte 10.x.y.z unicast address, and derives
 * 238.x.y.z multicast addresses from the same IDs. The first ID byte picks the device class.
 * BCDToInt unpacks the other bytes into building, unit, room and sub-number, which are
 * range-checked and packed as bit fields: a 10-bit building number fills the second address byte
 * and the top two bits of the third, and class-specific fields sit below it. Change_IPToID undoes
 * the packing and uses IntToBCD to rebuild the ID bytes. The two ID-to-IP methods pack the same
 * way and differ only in how they report a bad field: one throws ArgumentException, the other
 * shows a message box and returns a four-byte zero array.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ManagerCenter.Base;

namespace ManagerCenter.Confige
{
    public class IPIDDravevio
    {
        
		//组播IP类型定义
		public const int NET_MULICASTIP = 1;
		/// <summary>
		/// Type codes passed to Get_MulticastIP to choose which formula builds the group number.
		/// </summary>
		public const int UNIT_MULICASTIP = 2;
		public const int INDOOR_MULICASTIP = 3;
        /// <summary>
        /// Upper bound for the unit number, 1..63. Change_IPToID also uses it as the 0x3F mask for
        /// the six unit bits of the third address byte.
        /// </summary>
        private const int FLOORNUMMAX = 63;
        /// <summary>
        /// Upper bound for room and station numbers, 1..32, which fit five bits once reduced by
        /// one. Get_MulticastIP also uses it as the number of rooms per unit.
        /// </summary>
        private const int ROOMNUMMAX = 32;
        /// <summary>
        /// Multicast IDs reserved ahead of the per-building blocks in the unit formula of
        /// Get_MulticastIP.
        /// </summary>
        private const int NET_FID_TOTAL = 512;
        private const int UNIT_HOME_FONCTION_OFFSET = 512;
        /// <summary>
        /// Size of one building's block of multicast IDs. 2528 equals 512 plus 63 units times 32
        /// rooms.
        /// </summary>
        private const int UNIT_OFFSET = 2528;
        

		/// <summary>
		/// The argument is a byte, so the two upper shifts are always zero and the result is the
		/// high nibble times ten plus the low nibble: 0x25 gives 25. Nibbles above 9 are not
		/// rejected, so 0xFF gives 165.
		/// </summary>
		public short BCDToInt(byte bcd)
        {
            short int_temp = (short)(((bcd >> 12) & 0x0f) * 1000 +
                ((bcd >> 8) & 0x0f) * 100 +
                ((bcd >> 4) & 0x0f) * 10 +
                ((bcd) & 0x0f));
            return int_temp;
        }//BCD TO INT

        /// <summary>
        /// Puts one decimal digit in each nibble, so 123 gives 0x0123 and 25 gives 0x25. Callers
        /// cast the result to byte, which keeps only the last two digits, so they split values into
        /// parts of at most two digits first.
        /// </summary>
        public short IntToBCD(short value)
        {
            short bcd = (short)((((value / 1000) << 12) & 0xF000) +
                ((((value % 1000) / 100) << 8) & 0xF00) +
                ((((value % 100) / 10) << 4) & 0xF0) +
                ((value % 10) & 0xF));
            return bcd;
        }//INT TO BCD 

        /// <summary>
        /// 将主机等设置的ID转换成IP
        /// </summary>
        /// <param name="ID">必须是6个字节的数组，低地址为高位</param>
        /// <returns></returns>
		public byte[] Change_IDToIPWithException(byte[] ID)
		{	
			// Type comes from ID[0]. Any value other than 'a', 'b', '2', '5' or '4' takes the
			// final branch.
			int Type;
			int StyleType=0;

            int FloorID;
            int UnitID;
            int FillingID;
            int RoomID;

			// The first octet is fixed at 10. Each branch fills the other three bytes.
			byte[] IP = new byte[4];
			IP[0] = 10;

			Type = ID[0];
			if( Type == 'a' )	//家居终端
			{
				// ID[1] holds the building number divided by ten and ID[2] its last digit, both in
				// BCD, so 0x12, 0x03 reads as 123. Change_IPToID splits it back the same way.
				FloorID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);	//ID号楼栋号
                if (FloorID > 999)
                {
                    String strMessage = "ID转IP过程中楼栋号出现异常！";
                    throw new System.ArgumentException(strMessage);
                }
				// Building 0 becomes 1023, the all-ones 10-bit value, so the address starts 10.255
				// and the third byte has its top two bits set. This branch does not range-check
				// the room or sub-number.
				if( FloorID == 0)	//小区外
				{
					FloorID = 1023;
					RoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);	//ID号房号
					FillingID = BCDToInt(ID[5]);	//ID号编号：室内机1~4

					IP[1] = (byte)((FloorID >> 2) & 0xFF);
					IP[2] = (byte)(((FloorID & 0x03) << 6) | ((RoomID >> 5) & 0xFF));
					// Example: room 1234 gives 1234>>5 = 38 and 1234&31 = 18, so with sub-number 1
					// the address is 10.255.230.144.
					IP[3] = (byte)(((RoomID & 0x1F) << 3) | (FillingID-1));
				}
				else
				{
					UnitID = BCDToInt(ID[3]);	//ID号单元号1~63
					if( UnitID < 1 || UnitID > FLOORNUMMAX)
					{
                        String strMessage = "ID转IP过程中单元号出现异常！";
                        throw new System.ArgumentException(strMessage);
					}
					RoomID = BCDToInt(ID[4]);	//ID号房号1~32
					if( RoomID < 1 || RoomID > ROOMNUMMAX)
					{
                        String strMessage = "ID转IP过程中房号出现异常！";
                        throw new System.ArgumentException(strMessage);
					}
					FillingID = BCDToInt(ID[5]);	//ID号编号：室内机1~4
					if( FillingID < 1 || FillingID>4 )
					{
						String strMessage = "ID转IP过程中编号出现异常！";
                        throw new System.ArgumentException(strMessage);
					}
					// Inside the community the low six bits of the third byte hold the unit. The
					// last byte holds room minus 1 in its top five bits and sub-number minus 1 in
					// its low three. Building 5, unit 2, room 3, sub-number 1 gives 10.1.66.16.
					IP[1] = (byte)((FloorID >> 2) & 0xFF);
					IP[2] = (byte)(((FloorID & 0x03) << 6) | UnitID);
					IP[3] = (byte)(((RoomID-1) << 3) | (FillingID-1));
				}
			}
			else if( Type == 'b' )	//安防终端
			{
				FloorID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);	//ID号楼栋号
                if (FloorID > 999)
                {
                    String strMessage = "ID转IP过程中楼栋号出现异常！";
                    throw new System.ArgumentException(strMessage);
                }
				if( FloorID == 0)	//小区外
				{
					FloorID = 1023;
					RoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);	//ID号房号
					FillingID = BCDToInt(ID[5]);	//ID号编号：室内机1~2
					// Raw sub-numbers 1 and 2 become 7 and 8, and 3 and 4 become 5 and 6. Valid
					// 'b' values therefore land in 4..7 of the three-bit field, while 'a'
					// terminals use 0..3, and Change_IPToID relies on this split.
					if( FillingID > 0 && FillingID < 3 )
					{
						FillingID += 6;	//室内机
					}
					else
					{
						FillingID += 2;	//围墙机，阳台机
					}
					IP[1] = (byte)((FloorID >> 2) & 0xFF);
					IP[2] = (byte)(((FloorID & 0x03) << 6) | ((RoomID >> 5) & 0xFF));
					IP[3] = (byte)(((RoomID & 0x1F) << 3) | (FillingID-1));
				}
				else
				{
					UnitID = BCDToInt(ID[3]);	//ID号单元号1~63
					if( UnitID < 1 || UnitID > FLOORNUMMAX)
					{
                        String strMessage = "ID转IP过程中单元号出现异常！";
                        throw new System.ArgumentException(strMessage);
					}
					RoomID = BCDToInt(ID[4]);	//ID号房号1~32
					if( RoomID < 1 || RoomID > ROOMNUMMAX)
					{
                        String strMessage = "ID转IP过程中房号出现异常！";
                        throw new System.ArgumentException(strMessage);
					}
					FillingID = BCDToInt(ID[5]);	//ID号编号：室内机1~2
					if( FillingID > 0 && FillingID < 3 )
					{
						FillingID += 6;	//室内机
					}
					else
					{
						FillingID += 2;	//围墙机，阳台机
					}
					// Raw 5 and 6 would become 7 and 8 and pass the range test, so the raw value
					// is also checked against 4. Raw 0 becomes 2 and fails.
					if( FillingID < 5 || FillingID>8 || BCDToInt(ID[5]) > 4 )
					{
						String strMessage = "ID转IP过程中编号出现异常！";
                        throw new System.ArgumentException(strMessage);
					}
					IP[1] = (byte)((FloorID >> 2) & 0xFF);
					IP[2] = (byte)(((FloorID & 0x03) << 6) | UnitID);
					IP[3] = (byte)(((RoomID-1) << 3) | (FillingID-1));
				}
			}
			else if( (Type == '2') || (Type == '5') || (Type == '4'))	//围墙机 单门口机 梯口机
			{
				FloorID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);	//ID号楼栋号
                // Stations need a real building number, so 0 is rejected here, unlike in the
                // terminal branches.
                if ((FloorID < 1) || (FloorID > 999))
                {
                    String strMessage = "ID转IP过程中楼栋号出现异常！";
                    throw new System.ArgumentException(strMessage);
                }
				// The station number is read as four BCD digits but must be 1..32, so that after
				// subtracting one it fits the low five bits of the last byte.
				RoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);	//ID号房号
                if (RoomID < 1 || RoomID > ROOMNUMMAX)
                {
                    String strMessage = "ID转IP过程中编号出现异常！";
                    throw new System.ArgumentException(strMessage);
                }
				// The style code fills bits 5..7 of the last byte. The third byte keeps only the
				// two building bits and its unit bits stay zero, which is how Change_IPToID
				// recognises a station.
				switch( Type )
				{
					case '2':
						StyleType = 0;
						break;
					case '5':
						StyleType = 1;
						break;
					case '4':
						StyleType = 2;
						break;
					default:
						break;
				}

				IP[1] = (byte)((FloorID >> 2) & 0xFF);
				IP[2] = (byte)((FloorID & 0x03) << 6);
				// Example: type '5', building 5, station 3 gives 10.1.64.34.
				IP[3] = (byte)((StyleType << 5) | (RoomID-1));
			}
			else	//管理机
			{
				// ID[1] and ID[2] carry the device number in the same tens / last-digit split used
				// for building numbers.
				RoomID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);	//ID号管理机编号
                if (RoomID < 1 || RoomID > ROOMNUMMAX)
                {
                    String strMessage = "ID转IP过程中编号出现异常！";
                    throw new System.ArgumentException(strMessage);
                }
				// Type bytes not listed reach default and keep StyleType 0, so they encode like
				// 0x11.
				switch( Type )
				{
					case 0x11:
						StyleType = 0;
						break;
					case 0x12:
						StyleType = 1;
						break;
					case 0x13:
						StyleType = 2;
						break;
					case 0x15:
						StyleType = 3;
						break;
					case 0x14:
						StyleType = 4;
						break;
					default:
						break;
				}
				// The address is 10.0.style.number, so type 0x13 with number 7 gives 10.0.2.7.
				// IP[1] and the top bits of IP[2] are zero, so Change_IPToID reads building 0 and
				// takes its first branch.
				IP[1] = 0;
				IP[2] = (byte)StyleType;
				IP[3] = (byte)RoomID;
			}

			return IP;	
		}

        /// <summary>
        /// 将主机等设置的ID转换成IP
        /// </summary>
        /// <param name="ID">必须是6个字节的数组，低地址为高位</param>
        /// <returns></returns>
		public byte[] Change_IDToIP(byte[] ID)
		{	
			int Type;
			int StyleType=0;

            int FloorID;
            int UnitID;
            int FillingID;
            int RoomID;

			byte[] IP = new byte[4];
			IP[0] = 10;

			Type = ID[0];
			if( Type == 'a' )	//家居终端
			{
				FloorID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);	//ID号楼栋号
				if( FloorID > 999)
				{
					String strMessage = "ID转IP过程中楼栋号出现异常！";
					ManagerCenter.Base.CYMessageBox.Show(strMessage, 
									"提示", 
									ManagerCenter.Base.CYMessageBox.CYButtons.OK,
									ManagerCenter.Base.CYMessageBox.CYIcon.Error);
					return System.BitConverter.GetBytes(0);
				}
				if( FloorID == 0)	//小区外
				{
					FloorID = 1023;
					RoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);	//ID号房号
					FillingID = BCDToInt(ID[5]);	//ID号编号：室内机1~4

					IP[1] = (byte)((FloorID >> 2) & 0xFF);
					IP[2] = (byte)(((FloorID & 0x03) << 6) | ((RoomID >> 5) & 0xFF));
					IP[3] = (byte)(((RoomID & 0x1F) << 3) | (FillingID-1));
				}
				else
				{
					UnitID = BCDToInt(ID[3]);	//ID号单元号1~63
					if( UnitID < 1 || UnitID > FLOORNUMMAX)
					{
						String strMessage = "ID转IP过程中单元号出现异常！";
						ManagerCenter.Base.CYMessageBox.Show(strMessage, 
									"提示", 
									ManagerCenter.Base.CYMessageBox.CYButtons.OK,
									ManagerCenter.Base.CYMessageBox.CYIcon.Error);
						return System.BitConverter.GetBytes(0);
					}
					RoomID = BCDToInt(ID[4]);	//ID号房号1~32
					if( RoomID < 1 || RoomID > ROOMNUMMAX)
					{
						String strMessage = "ID转IP过程中房号出现异常！";
						ManagerCenter.Base.CYMessageBox.Show(strMessage, 
										"提示", 
										ManagerCenter.Base.CYMessageBox.CYButtons.OK,
										ManagerCenter.Base.CYMessageBox.CYIcon.Error);
						return System.BitConverter.GetBytes(0);
					}
					FillingID = BCDToInt(ID[5]);	//ID号编号：室内机1~4
					if( FillingID < 1 || FillingID>4 )
					{
						String strMessage = "ID转IP过程中编号出现异常！";
						ManagerCenter.Base.CYMessageBox.Show(strMessage, 
								"提示", 
								ManagerCenter.Base.CYMessageBox.CYButtons.OK,
								ManagerCenter.Base.CYMessageBox.CYIcon.Error);
						return System.BitConverter.GetBytes(0);
					}
					IP[1] = (byte)((FloorID >> 2) & 0xFF);
					IP[2] = (byte)(((FloorID & 0x03) << 6) | UnitID);
					IP[3] = (byte)(((RoomID-1) << 3) | (FillingID-1));
				}
			}
			else if( Type == 'b' )	//安防终端
			{
				FloorID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);	//ID号楼栋号
				if( FloorID > 999)
				{
					String strMessage = "ID转IP过程中楼栋号出现异常！";
					ManagerCenter.Base.CYMessageBox.Show(strMessage, 
									"提示", 
									ManagerCenter.Base.CYMessageBox.CYButtons.OK,
									ManagerCenter.Base.CYMessageBox.CYIcon.Error);
					return System.BitConverter.GetBytes(0);
				}
				if( FloorID == 0)	//小区外
				{
					FloorID = 1023;
					RoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);	//ID号房号
					FillingID = BCDToInt(ID[5]);	//ID号编号：室内机1~2
					// Outside the community the sub-number is remapped but not range-checked, so
					// any raw value is encoded.
					if( FillingID > 0 && FillingID < 3 )
					{
						FillingID += 6;	//室内机
					}
					else
					{
						FillingID += 2;	//围墙机，阳台机
					}
					IP[1] = (byte)((FloorID >> 2) & 0xFF);
					IP[2] = (byte)(((FloorID & 0x03) << 6) | ((RoomID >> 5) & 0xFF));
					IP[3] = (byte)(((RoomID & 0x1F) << 3) | (FillingID-1));
				}
				else
				{
					UnitID = BCDToInt(ID[3]);	//ID号单元号1~63
					if( UnitID < 1 || UnitID > FLOORNUMMAX)
					{
						String strMessage = "ID转IP过程中单元号出现异常！";
						ManagerCenter.Base.CYMessageBox.Show(strMessage, 
										"提示", 
										ManagerCenter.Base.CYMessageBox.CYButtons.OK,
										ManagerCenter.Base.CYMessageBox.CYIcon.Error);
						return System.BitConverter.GetBytes(0);
					}
					RoomID = BCDToInt(ID[4]);	//ID号房号1~32
					if( RoomID < 1 || RoomID > ROOMNUMMAX)
					{
						String strMessage = "ID转IP过程中房号出现异常！";
                        ManagerCenter.Base.CYMessageBox.Show(strMessage, 
										"提示", 
										ManagerCenter.Base.CYMessageBox.CYButtons.OK,
										ManagerCenter.Base.CYMessageBox.CYIcon.Error);
						return System.BitConverter.GetBytes(0);
					}
					FillingID = BCDToInt(ID[5]);	//ID号编号：室内机1~2
					if( FillingID > 0 && FillingID < 3 )
					{
						FillingID += 6;	//室内机
					}
					else
					{
						FillingID += 2;	//围墙机，阳台机
					}
					if( FillingID < 5 || FillingID>8 || BCDToInt(ID[5]) > 4 )
					{
						String strMessage = "ID转IP过程中编号出现异常！";
						ManagerCenter.Base.CYMessageBox.Show(strMessage, 
										"提示", 
										ManagerCenter.Base.CYMessageBox.CYButtons.OK,
										ManagerCenter.Base.CYMessageBox.CYIcon.Error);
						return System.BitConverter.GetBytes(0);
					}
					IP[1] = (byte)((FloorID >> 2) & 0xFF);
					IP[2] = (byte)(((FloorID & 0x03) << 6) | UnitID);
					IP[3] = (byte)(((RoomID-1) << 3) | (FillingID-1));
				}
			}
			else if( (Type == '2') || (Type == '5') || (Type == '4'))	//围墙机 单门口机 梯口机
			{
				FloorID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);	//ID号楼栋号
				if( (FloorID < 1) || (FloorID > 999) )
				{
					String strMessage = "ID转IP过程中楼栋号出现异常！";
					ManagerCenter.Base.CYMessageBox.Show(strMessage, 
							"提示", 
							ManagerCenter.Base.CYMessageBox.CYButtons.OK,
							ManagerCenter.Base.CYMessageBox.CYIcon.Error);
					return System.BitConverter.GetBytes(0);
				}
				RoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);	//ID号房号
				if( RoomID < 1 || RoomID > ROOMNUMMAX)
				{
					String strMessage = "ID转IP过程中编号出现异常！";
					ManagerCenter.Base.CYMessageBox.Show(strMessage, 
							"提示", 
							ManagerCenter.Base.CYMessageBox.CYButtons.OK,
							ManagerCenter.Base.CYMessageBox.CYIcon.Error);
					return System.BitConverter.GetBytes(0);
				}
				switch( Type )
				{
					case '2':
						StyleType = 0;
						break;
					case '5':
						StyleType = 1;
						break;
					case '4':
						StyleType = 2;
						break;
					default:
						break;
				}

				IP[1] = (byte)((FloorID >> 2) & 0xFF);
				IP[2] = (byte)((FloorID & 0x03) << 6);
				IP[3] = (byte)((StyleType << 5) | (RoomID-1));
			}
			else	//管理机
			{
				RoomID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);	//ID号管理机编号
				if( RoomID < 1 || RoomID > ROOMNUMMAX)
				{
					String strMessage = "ID转IP过程中编号出现异常！";
					ManagerCenter.Base.CYMessageBox.Show(strMessage, 
							"提示", 
							ManagerCenter.Base.CYMessageBox.CYButtons.OK,
							ManagerCenter.Base.CYMessageBox.CYIcon.Error);
					return System.BitConverter.GetBytes(0);
				}
				switch( Type )
				{
					case 0x11:
						StyleType = 0;
						break;
					case 0x12:
						StyleType = 1;
						break;
					case 0x13:
						StyleType = 2;
						break;
					case 0x15:
						StyleType = 3;
						break;
					case 0x14:
						StyleType = 4;
						break;
					default:
						break;
				}
				IP[1] = 0;
				IP[2] = (byte)StyleType;
				IP[3] = (byte)RoomID;
			}

			return IP;	
		}

        /// <summary>
        /// 将主机等设置的IP转换成ID
        /// </summary>
        /// <param name="IP">必须是4个字节的数组，低地址为高位</param>
        /// <returns></returns>
		public byte[] Change_IPToID(byte[] IP)
		{	
			// Type here holds the 10-bit building number rebuilt from IP[1] and the top two bits
			// of IP[2]. A value of 0 or 1023 selects the first or second branch.
			int Type;
			short tempValue;
			int DeviceType=0;

            short FloorID;
            short UnitID;
            short FillingID;
            short RoomID;

			byte[] ID = new byte[6];
			// This writes 10 into the caller's own array. Only bytes 1..3 are read after this.
			IP[0] = 10;

			Type = IP[1];
			Type = Type<<2;
			Type = Type + ((IP[2] & 0xC0) >> 6);
			if( Type == 0 )	//管理机
			{
				tempValue = IP[3];
				// The low six bits of IP[2] hold style code 0..4, which maps back to the type
				// byte. Any other value leaves ID[0] as 0.
				switch( (IP[2] & FLOORNUMMAX) )
				{
					case 0:
						ID[0] = (byte)0x11;
						break;
					case 1:
						ID[0] = (byte)0x12;
						break;
					case 2:
						ID[0] = (byte)0x13;
						break;
					case 3:
						ID[0] = (byte)0x15;
						break;
					case 4:
						ID[0] = (byte)0x14;
						break;
					default:
						break;
				}
                // The number from IP[3] is split by 100 into two BCD bytes. Number 12 becomes
                // 0x00, 0x12, which the ID-to-IP methods read back as 12.
                FloorID = (short)(tempValue / 100);
                UnitID = (short)(tempValue % 100);
                ID[1] = (byte)IntToBCD(FloorID);
                ID[2] = (byte)IntToBCD(UnitID);
				ID[3] = 0;
				ID[4] = 0;
				ID[5] = 0;
			}
			else if (Type == 1023)	//小区外
			{
				tempValue = (byte)(IP[2] & FLOORNUMMAX);
				tempValue = (short)(tempValue<<5);
				tempValue = (short)(tempValue + ((IP[3] & 0xF8) >> 3));
				FillingID = (byte)((IP[3] & 0x07) + 1);
				ID[1] = 0;
				ID[2] = 0;
				ID[3] = (byte)IntToBCD((short)(tempValue / 100));
				ID[4] = (byte)IntToBCD((short)(tempValue % 100));
                ID[5] = (byte)IntToBCD(FillingID);
				// The three-bit field plus one gives 1..8. 7 and 8 become 'b' sub-numbers 1 and 2,
				// 5 and 6 become 'b' sub-numbers 3 and 4, and 1..4 stay as 'a', undoing the
				// encoder's shift. For values up to 9, BCD equals the plain value, so comparing
				// ID[5] directly works.
				if( ID[5] > 6 )
				{
					ID[5] -= 6;
					ID[0] = (byte)'b';
				}
				else if( (ID[5] > 4) && (ID[5] <= 6) )
				{
					ID[5] -= 2;
					ID[0] = (byte)'b';
				}
				else
				{
					ID[0] = (byte)'a';
				}
			}
			else
			{
                short IDFloorTemp;
                short IDRoomTemp;
				tempValue = (byte)(IP[2] & FLOORNUMMAX);
				// Zero unit bits mean a station. Bits 5..7 of IP[3] give the style, and the low
				// five bits give the station number minus 1.
				if (tempValue  == 0)
				{
					DeviceType = ((IP[3] & 0xE0) >> 5);
                    FillingID = (short)((IP[3] & 0x1F) + 1);
					switch( DeviceType )
					{
						case 0:
							ID[0] = (byte)'2';
							break;
						case 1:
							ID[0] = (byte)'5';
							break;
						case 2:
							ID[0] = (byte)'4';
							break;
                        default:
                            break;
					}
                    IDFloorTemp = (short)(Type / 10);
                    IDRoomTemp = (short)(Type % 10);
                    // The station number goes into ID[3] and ID[4] as hundreds and remainder,
                    // matching the encoder's four-digit read. ID[5] stays 0.
                    FloorID = (short)(FillingID / 100);
                    RoomID = (short)(FillingID % 100);
                    ID[1] = (byte)IntToBCD(IDFloorTemp);
                    ID[2] = (byte)IntToBCD(IDRoomTemp);
                    ID[3] = (byte)IntToBCD(FloorID);
                    ID[4] = (byte)IntToBCD(RoomID);
					ID[5] = (byte)0;
				}
				else
				{
					RoomID = (short)(((IP[3] & 0xF8) >> 3) + 1);
					FillingID = (byte)((IP[3] & 0x07) + 1);
                    IDFloorTemp = (short)(Type / 10);
                    IDRoomTemp = (short)(Type % 10);
                    ID[1] = (byte)IntToBCD(IDFloorTemp);
                    ID[2] = (byte)IntToBCD(IDRoomTemp);
                    ID[3] = (byte)IntToBCD(tempValue);
                    ID[4] = (byte)IntToBCD(RoomID);
                    ID[5] = (byte)IntToBCD(FillingID); 
					if( ID[5] > 6 )
					{
						ID[5] -= 6;
						ID[0] = (byte)'b';
					}
					else if( (ID[5] > 4) && (ID[5] <= 6) )
					{
						ID[5] -= 2;
						ID[0] = (byte)'b';
					}
					else
					{
						ID[0] = (byte)'a';
					}
				}
			}

			return ID;
		}
		

		public byte[] Get_MulticastIP(int Type, int Num, byte[] ID)
		{
			// Type chooses one of three formulas for a group number, whose low 24 bits become the
			// last three bytes of the address. Num is used only by the first two formulas.
			int FloorID, UnitID, FillingID, RoomID, MulticastID;
			byte[] MulticastIP = new byte[4];

			switch( Type )
			{
				// Network-wide groups use Num directly, so Num 3 gives 238.0.0.3.
				case NET_MULICASTIP:
					FloorID = Num;
					MulticastID = FloorID;
					break;
				case UNIT_MULICASTIP:
					// UnitID here takes the digits the ID-to-IP methods read as the building
					// number. The result is 512 + (that number − 1) × 2528 + Num, so building 1
					// with Num 3 gives 515, which is 238.0.2.3.
					UnitID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
					FloorID = Num;
                    MulticastID = NET_FID_TOTAL + (UnitID - 1) * UNIT_OFFSET + FloorID;
					break;
				case INDOOR_MULICASTIP:
					FillingID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
					// Indoor groups start at 1024. Building 0 becomes 1023, and the four-digit
					// room number is added without a check.
					if( FillingID == 0)	//小区外
					{
                        FillingID = 1023;
						UnitID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                        MulticastID = (1024 + (FillingID - 1) * UNIT_OFFSET + UnitID);
					}
					else
					{
						UnitID = BCDToInt(ID[3]);
						if( UnitID < 1 || UnitID > FLOORNUMMAX )
						{
							ManagerCenter.Base.CYMessageBox.Show("户内组播楼层号超出范围！", 
									"提示", 
									ManagerCenter.Base.CYMessageBox.CYButtons.OK,
									ManagerCenter.Base.CYMessageBox.CYIcon.Error);
							return System.BitConverter.GetBytes(0);
						}
						RoomID = BCDToInt(ID[4]);
						if( RoomID < 1 || RoomID > 32 )
						{
							ManagerCenter.Base.CYMessageBox.Show("户内组播房号超出范围！", 
									"提示", 
									ManagerCenter.Base.CYMessageBox.CYButtons.OK,
									ManagerCenter.Base.CYMessageBox.CYIcon.Error);
							return System.BitConverter.GetBytes(0);
						}
                        // Building 1, unit 1, room 1 gives 1025, which is 238.0.4.1. The largest
                        // in-community value, building 999, unit 63, room 32, is 2,525,984, which
                        // fits in 24 bits.
                        MulticastID = (1024 + (FillingID - 1) * UNIT_OFFSET + (UnitID - 1) * ROOMNUMMAX + RoomID);
					}
					break;
				default:
					// A Type other than the three constants shows an error box and returns the
					// four-byte zero array, like the failed range checks above.
					ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中出现无效ID号！", 
							"提示", 
							ManagerCenter.Base.CYMessageBox.CYButtons.OK,
							ManagerCenter.Base.CYMessageBox.CYIcon.Error);
					return System.BitConverter.GetBytes(0);
			}
			// 0xEE is 238. The shifts and masks keep only the low 24 bits of MulticastID.
			MulticastIP[0] = 0xEE;
			MulticastIP[1] = (byte)((MulticastID >> 16) & 0xFF);
			MulticastIP[2] = (byte)((MulticastID >> 8) & 0xFF);
			MulticastIP[3] = (byte)(MulticastID & 0xFF);

			return MulticastIP;
		}
    }
}
