/*
 * Converts between 6-byte device IDs and 4-byte IPv4 addresses, and derives a device's multicast
 * group address. Byte 0 of an ID is a device type code, and the remaining bytes hold BCD fields
 * such as building, unit, room and number; these are packed bit by bit into a 10.x.x.x address and
 * unpacked again. Unit values above 63 do not fit the 6-bit unit field, so ID_2_Old folds them
 * into building + 500 before any encoding, and ID_2_New unfolds them after decoding. The two
 * ID-to-IP methods share one encoding and differ only in how they fail: one throws, and the other
 * shows a warning box and returns four zero bytes. There is no instance state; every method works
 * only from its arguments and the constants.
 */
using System;

namespace ManagerCenter.Confige
{
    /// <summary>
    /// 模式 ： IPIDDravevio_Mode_80x32
    /// 时间 ： 2014-10-21
    /// </summary>
    public class IPIDDravevio_Mode_80x32
    {

        /// <summary>
        /// Type value for Get_MulticastIP in which Num is used directly as the group number.
        /// </summary>
        public const int NET_MULICASTIP = 1;

        /// <summary>
        /// Type value for Get_MulticastIP that places Num inside the building's block, after the
        /// 512 network-level group numbers.
        /// </summary>
        public const int UNIT_MULICASTIP = 2;

        /// <summary>
        /// Type value for Get_MulticastIP that derives the group number from the ID's building,
        /// unit and room.
        /// </summary>
        public const int INDOOR_MULICASTIP = 3;

        /// <summary>
        /// Upper limit for the unit byte ID[3] of resident IDs. 63 is the largest value the six low
        /// bits of IP[2] can hold, and it is also the amount that ID_2_Old and ID_2_New move
        /// between unit and building.
        /// </summary>
        const int FLOORNUMMAX = 63;

        //房间号最大数量
        const int ROOMNUMMAX = 32;

        //网络级FID总数
        const int NET_FID_TOTAL = 512;

        //单元级住户站FID总数
        const int UNIT_HOME_FONCTION_OFFSET = 512;

        //单元级FID总数
        const int UNIT_OFFSET = (UNIT_HOME_FONCTION_OFFSET + FLOORNUMMAX * ROOMNUMMAX);

        /// <summary>
        /// Folds an ID of type 97 or 98 whose unit exceeds 63 into a form the 6-bit unit field can
        /// carry: 500 is added to the building and 63 is taken from the unit. For example, building
        /// 5, unit 70 becomes building 505, unit 7. All other IDs come back unchanged.
        /// </summary>
        byte[] ID_2_Old(byte[] ID)
        {
            // Only the resident types 97 and 98 have a unit byte at ID[3]; other types lay out
            // their bytes differently and are passed through.
            if (ID[0] == 97 || ID[0] == 98)
            {
                // The building is BCD(ID[1]) * 10 + BCD(ID[2]), so bytes 0x12 and 0x03 give
                // building 123.
                Int16 Build = (Int16)(BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]));
                Int16 Unit = (Int16)(BCDToInt(ID[3]));

                if (Unit > FLOORNUMMAX)
                {
                    Build += 500;
                    Unit -= FLOORNUMMAX;

                    //复制ID.
                    byte[] newId = new byte[6];
                    // The caller's array is left untouched when a change is made. When nothing
                    // changes, the same array object is returned.
                    Array.Copy(ID, 0, newId, 0, 6);

                    //新ID的处理
                    newId[3] = Convert.ToByte(IntToBCD(Convert.ToInt16(Unit)));
                    // The building is split back into two BCD bytes. For example, 505 is stored as
                    // 0x50 in ID[1] and 0x05 in ID[2].
                    newId[1] = Convert.ToByte(IntToBCD(Convert.ToInt16(Build / 10)));
                    newId[2] = Convert.ToByte(IntToBCD(Convert.ToInt16(Build % 10)));

                    return newId;
                }
            }

            return ID;
        }

        /// <summary>
        /// The inverse of ID_2_Old, applied after decoding an IP. A building above 500 loses 500,
        /// and 63 is added to its unit. For example, building 505, unit 7 returns to building 5,
        /// unit 70. Building 500 itself is not above 500 and stays as it is.
        /// </summary>
        byte[] ID_2_New(byte[] ID)
        {
            if (ID[0] == 97 || ID[0] == 98)
            {
                Int16 Build = (Int16)(BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]));
                Int16 Unit = (Int16)(BCDToInt(ID[3]));

                // This test is on the building, while ID_2_Old tests the unit, so each function
                // undoes the other's shift.
                if (Build > 500)
                {
                    Build -= 500;
                    Unit += FLOORNUMMAX;

                    //复制ID.
                    byte[] newId = new byte[6];
                    Array.Copy(ID, 0, newId, 0, 6);

                    //新ID的处理
                    newId[3] = Convert.ToByte(IntToBCD(Convert.ToInt16(Unit)));
                    newId[1] = Convert.ToByte(IntToBCD(Convert.ToInt16(Build / 10)));
                    newId[2] = Convert.ToByte(IntToBCD(Convert.ToInt16(Build % 10)));

                    return newId;
                }
            }

            return ID;
        }

        /// <summary>
        /// BCD转换整型
        /// </summary>
        /// <param name="bcd"></param>
        /// <returns></returns>
        public Int16 BCDToInt(byte bcd)
        {
            return (Int16)((((bcd >> 12) & 0x0F) * 1000) +
                (((bcd >> 8) & 0x0F) * 100) +
                (((bcd >> 4) & 0x0F) * 10) +
                (bcd & 0x0F));
        }

        /// <summary>
        /// 整型转换BCD
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Int16 IntToBCD(Int16 value)
        {
            return (Int16)(((value / 1000 << 12) & 0xF000) +
                            ((value % 1000 / 100 << 8) & 0xF00) +
                            ((value % 100 / 10 << 4) & 0xF0) +
                            ((value % 10) & 0x0F));
        }

        /// <summary>
        /// ID转IP()
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Change_IDToIPWithException(byte[] ID)
        {
            // Units above 63 must be folded into the building first, or the unit checks below
            // would reject them.
            ID = ID_2_Old(ID);
            int Devicetype;
            int Kind = 0;
            int Build, Unit, Room, Number;

            byte[] IP = new byte[4];

            IP[0] = 10;
            Devicetype = ID[0];

            if (Devicetype == 97)
            {
                // After folding, the building can be as high as 999. Ten bits hold up to 1023, and
                // 1023 is taken for building 0.
                Build = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);

                if (Build > 999)
                {
                    throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                }
                if (Build == 0)
                {
                    // Building 0 is encoded as 1023 (all ten bits set), so IP[1] becomes 0xFF.
                    // Room is a 4-digit value split 6 bits into IP[2] and 5 bits into IP[3], with
                    // Number in the low 3 bits. No range checks are made on this path.
                    Build = 1023;

                    Room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    Number = BCDToInt(ID[5]);

                    IP[1] = (byte)((Build >> 2) & 0xff);
                    IP[2] = (byte)(((Build & 0x03) << 6) | ((Room >> 5) & 0xff));
                    IP[3] = (byte)(((Room & 0x1f) << 3) | (Number - 1));
                }
                else
                {
                    Unit = BCDToInt(ID[3]);
                    // Unit 0 is not allowed for residents, because a zero unit field marks the
                    // 50/52/53 device types when the IP is decoded.
                    if (Unit < 1 || Unit > FLOORNUMMAX)
                    {
                        throw new ArgumentException("ID转IP过程中单元号出现异常！");
                    }
                    // Here the room comes from ID[4] alone. It is stored minus one in 5 bits, so 1
                    // to 32 maps to 0 to 31.
                    Room = BCDToInt(ID[4]);
                    if (Room < 1 || Room > ROOMNUMMAX)
                    {
                        throw new ArgumentException("ID转IP过程中房号出现异常！");
                    }
                    Number = BCDToInt(ID[5]);
                    // Type 97 numbers 1 to 4 take the low values 0 to 3 of the 3-bit field. Type
                    // 98 uses the upper half.
                    if (Number < 1 || Number > 4)
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
                    }

                    // Worked example: building 12, unit 3, room 5, number 2 gives IP[1] = 3, IP[2]
                    // = (0 << 6) | 3 = 3 and IP[3] = (4 << 3) | 1 = 33, that is 10.3.3.33.
                    IP[1] = (byte)((Build >> 2) & 0xff);
                    IP[2] = (byte)(((Build & 0x03) << 6) | Unit);
                    IP[3] = (byte)(((Room - 1) << 3) | (Number - 1));
                }
            }
            else if (Devicetype == 98)
            {
                Build = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);

                if (Build > 999)
                {
                    throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                }
                if (Build == 0)
                {
                    Build = 1023;

                    Room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    Number = BCDToInt(ID[5]);

                    // Type 98 numbers are moved so that they do not overlap type 97. 1 becomes 7,
                    // 2 becomes 8, 3 becomes 5 and 4 becomes 6, so the stored field is 4 to 7.
                    // Change_IPToID undoes this mapping.
                    if (Number > 0 && Number < 3)
                        Number += 6;
                    else
                        Number += 2;

                    IP[1] = (byte)((Build >> 2) & 0xff);
                    IP[2] = (byte)(((Build & 0x03) << 6) | ((Room >> 5) & 0xff));
                    IP[3] = (byte)(((Room & 0x1f) << 3) | (Number - 1));
                }
                else
                {
                    Unit = BCDToInt(ID[3]);
                    if (Unit < 1 || Unit > FLOORNUMMAX)
                    {
                        throw new ArgumentException("ID转IP过程中单元号出现异常！");
                    }
                    Room = BCDToInt(ID[4]);
                    if (Room < 1 || Room > ROOMNUMMAX)
                    {
                        throw new ArgumentException("ID转IP过程中房号出现异常！");
                    }
                    Number = BCDToInt(ID[5]);
                    // The same remap as the building-0 branch: 1 and 2 gain 6, and every other
                    // value gains 2.
                    if (Number > 0 && Number < 3)
                        Number += 6;
                    else
                        Number += 2;

                    // Two tests are needed. Raw 0 maps to 2 and fails the first test. Raw 5 maps
                    // to 7 and passes it, so the raw value is also checked against 4.
                    if (Number < 5 || Number > 8 || BCDToInt(ID[5]) > 4)
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
                    }

                    IP[1] = (byte)((Build >> 2) & 0xff);
                    IP[2] = (byte)(((Build & 0x03) << 6) | Unit);
                    IP[3] = (byte)(((Room - 1) << 3) | (Number - 1));
                }
            }
            else if (Devicetype == 50 || Devicetype == 53 || Devicetype == 52)
            {
                Build = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);

                // These types need a real building from 1 to 999. Building 0 has no encoding on
                // this path.
                if ((Build < 1) || (Build > 999))
                {
                    throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                }

                // The room spans two BCD bytes, ID[3] * 100 + ID[4], but it must still be 1 to 32
                // so that it fits 5 bits after subtracting one.
                Room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);

                if (Room < 1 || Room > ROOMNUMMAX)
                {
                    throw new ArgumentException("ID转IP过程中编号出现异常！");
                }

                // The kind, 0 to 2, goes into the top 3 bits of IP[3]. Change_IPToID maps it back
                // to 50, 53 or 52.
                switch (Devicetype)
                {
                    case 50:
                        Kind = 0;
                        break;
                    case 53:
                        Kind = 1;
                        break;
                    case 52:
                        Kind = 2;
                        break;
                }

                IP[1] = (byte)((Build >> 2) & 0xff);
                // The unit bits are left zero. This is how Change_IPToID tells these devices apart
                // from residents.
                IP[2] = (byte)((Build & 0x03) << 6);
                // Worked example: type 53, building 12, room 3 gives IP[1] = 3, IP[2] = 0 and
                // IP[3] = (1 << 5) | 2 = 34, that is 10.3.0.34.
                IP[3] = (byte)((Kind << 5) | (Room - 1));
            }
            else
            {
                // All other device types use the 10.0.kind.room form. An unrecognised type falls
                // through the switch with Kind left at 0, so it encodes the same as 0x11.
                Room = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);

                if (Room < 1 || Room > ROOMNUMMAX)
                {
                    throw new ArgumentException("ID转IP过程中编号出现异常！");
                }
                switch (Devicetype)
                {
                    case 0x11:
                        Kind = 0;
                        break;
                    case 0x12:
                        Kind = 1;
                        break;
                    case 0x13:
                        Kind = 2;
                        break;
                    case 0x15:
                        Kind = 3;
                        break;
                    case 0x14:
                        Kind = 4;
                        break;
                }

                // The building bits are all zero, which is how decoding recognises this form. The
                // room is stored as is, without subtracting one, so room 5 of type 0x12 gives
                // 10.0.1.5.
                IP[1] = 0;
                IP[2] = (byte)Kind;
                IP[3] = (byte)Room;
            }
            return IP;
        }

        /// <summary>
        /// ID转IP()
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Change_IDToIP(byte[] ID)
        {
            // The fold must come before the checks, as in the throwing variant.
            ID = ID_2_Old(ID);
            int Devicetype;
            int Kind = 0;
            int Build, Unit, Room, Number;

            byte[] IP = new byte[4];

            IP[0] = 10;
            Devicetype = ID[0];

            if (Devicetype == 97)
            {
                Build = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);

                if (Build > 999)
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", 
                        Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                    // Every failure path in this method returns this same four-byte zero value.
                    return BitConverter.GetBytes(0);
                }
                if (Build == 0)
                {
                    Build = 1023;

                    Room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    Number = BCDToInt(ID[5]);

                    IP[1] = (byte)((Build >> 2) & 0xff);
                    IP[2] = (byte)(((Build & 0x03) << 6) | ((Room >> 5) & 0xff));
                    IP[3] = (byte)(((Room & 0x1f) << 3) | (Number - 1));
                }
                else
                {
                    Unit = BCDToInt(ID[3]);
                    if (Unit < 1 || Unit > FLOORNUMMAX)
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示",
                            Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                        return BitConverter.GetBytes(0);
                    }
                    Room = BCDToInt(ID[4]);
                    if (Room < 1 || Room > ROOMNUMMAX)
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示",
                            Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                        return BitConverter.GetBytes(0);
                    }
                    Number = BCDToInt(ID[5]);
                    if (Number < 1 || Number > 4)
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                            Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                        return BitConverter.GetBytes(0);
                    }

                    IP[1] = (byte)((Build >> 2) & 0xff);
                    IP[2] = (byte)(((Build & 0x03) << 6) | Unit);
                    IP[3] = (byte)(((Room - 1) << 3) | (Number - 1));
                }
            }
            else if (Devicetype == 98)
            {
                Build = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);

                if (Build > 999)
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示",
                        Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
                }
                if (Build == 0)
                {
                    Build = 1023;

                    Room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    Number = BCDToInt(ID[5]);

                    // Same type 98 number remap as in Change_IDToIPWithException, with no range
                    // check on this building-0 path.
                    if (Number > 0 && Number < 3)
                        Number += 6;
                    else
                        Number += 2;

                    IP[1] = (byte)((Build >> 2) & 0xff);
                    IP[2] = (byte)(((Build & 0x03) << 6) | ((Room >> 5) & 0xff));
                    IP[3] = (byte)(((Room & 0x1f) << 3) | (Number - 1));
                }
                else
                {
                    Unit = BCDToInt(ID[3]);
                    if (Unit < 1 || Unit > FLOORNUMMAX)
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示",
                            Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                        return BitConverter.GetBytes(0);
                    }
                    Room = BCDToInt(ID[4]);
                    if (Room < 1 || Room > ROOMNUMMAX)
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示",
                            Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                        return BitConverter.GetBytes(0);
                    }
                    Number = BCDToInt(ID[5]);
                    if (Number > 0 && Number < 3)
                        Number += 6;
                    else
                        Number += 2;

                    // Raw numbers above 4 can map into 5 to 8, so the raw byte is tested as well.
                    if (Number < 5 || Number > 8 || BCDToInt(ID[5]) > 4)
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                            Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                        return BitConverter.GetBytes(0);
                    }

                    IP[1] = (byte)((Build >> 2) & 0xff);
                    IP[2] = (byte)(((Build & 0x03) << 6) | Unit);
                    IP[3] = (byte)(((Room - 1) << 3) | (Number - 1));
                }
            }
            else if (Devicetype == 50 || Devicetype == 53 || Devicetype == 52)
            {
                Build = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);

                if ((Build < 1) || (Build > 999))
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示",
                        Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
                }

                Room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);

                if (Room < 1 || Room > ROOMNUMMAX)
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                        Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
                }

                switch (Devicetype)
                {
                    case 50:
                        Kind = 0;
                        break;
                    case 53:
                        Kind = 1;
                        break;
                    case 52:
                        Kind = 2;
                        break;
                }

                // Same packing as the throwing variant: building bits with a zero unit field, then
                // kind and room minus one.
                IP[1] = (byte)((Build >> 2) & 0xff);
                IP[2] = (byte)((Build & 0x03) << 6);
                IP[3] = (byte)((Kind << 5) | (Room - 1));
            }
            else
            {
                Room = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);

                if (Room < 1 || Room > ROOMNUMMAX)
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                        Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
                }
                switch (Devicetype)
                {
                    case 0x11:
                        Kind = 0;
                        break;
                    case 0x12:
                        Kind = 1;
                        break;
                    case 0x13:
                        Kind = 2;
                        break;
                    case 0x15:
                        Kind = 3;
                        break;
                    case 0x14:
                        Kind = 4;
                        break;
                }

                // The 10.0.kind.room form, as in the throwing variant. An unmatched type leaves
                // kind at 0.
                IP[1] = 0;
                IP[2] = (byte)Kind;
                IP[3] = (byte)Room;
            }
            return IP;
        }

        /// <summary>
        /// IP转ID
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        public byte[] Change_IPToID(byte[] IP)
        {
            int Devicetype;
            int Build, Unit, Room, Number;
            byte[] ID = new byte[6];

            // Only IP[1] to IP[3] are read. This line writes 10 into the caller's array.
            IP[0] = 10;

            // The building is rebuilt from the 8 bits of IP[1] and the top two bits of IP[2]. For
            // example, IP[1] = 126 and IP[2] = 71 give 126 * 4 + 1 = 505.
            Build = IP[1];
            Build <<= 2;

            Build += (IP[2] & 0xC0) >> 6;

            // Building 0 is the 10.0.kind.room form.
            if (Build == 0)
            {
                Room = IP[3];
                // The kind in the low 6 bits of IP[2] selects the type code. Any value other than
                // 0 to 4 leaves ID[0] at 0.
                switch (IP[2] & 0x3F)
                {
                    case 0:
                        ID[0] = 0x11;
                        break;
                    case 1:
                        ID[0] = 0x12;
                        break;
                    case 2:
                        ID[0] = 0x13;
                        break;
                    case 3:
                        ID[0] = 0x15;
                        break;
                    case 4:
                        ID[0] = 0x14;
                        break;
                }

                // The room, up to 255, is split into hundreds in ID[1] and the last two digits in
                // ID[2], both BCD. ID[3] to ID[5] stay zero.
                ID[1] = (byte)IntToBCD((short)(Room / 100));
                ID[2] = (byte)IntToBCD((short)(Room % 100));
                ID[3] = 0;
                ID[4] = 0;
                ID[5] = 0;
            }
            else if (Build == 1023)
            {
                // The room takes 11 bits: 6 from IP[2] followed by the top 5 of IP[3].
                Room = IP[2] & 0x3F;
                Room <<= 5;
                Room += (IP[3] & 0xF8) >> 3;

                // The stored field is the number minus one, so this gives 1 to 8.
                Number = (IP[3] & 0x07) + 1;

                ID[1] = 0;
                ID[2] = 0;
                ID[3] = (byte)IntToBCD((short)(Room / 100));
                ID[4] = (byte)IntToBCD((short)(Room % 100));
                // For 1 to 8 the BCD byte equals the number itself, so the plain comparisons below
                // work on it.
                ID[5] = (byte)IntToBCD((short)Number);

                // This undoes the type 98 remap: 7 and 8 become 1 and 2, and 5 and 6 become 3 and
                // 4, all under type 98. Values 1 to 4 mean type 97.
                if (ID[5] > 6)
                {
                    ID[5] -= 6;
                    ID[0] = 98;
                }
                else if (ID[5] > 4 && ID[5] <= 6)
                {
                    ID[5] -= 2;
                    ID[0] = 98;
                }
                else
                    ID[0] = 97;
            }
            else
            {
                // A zero unit field with a nonzero building marks types 50, 53 and 52. A nonzero
                // unit is a resident.
                Unit = IP[2] & 0x3F;
                if (Unit == 0)
                {
                    // The kind sits in the top 3 bits of IP[3]. Kinds 3 to 7 match no case and
                    // leave ID[0] at 0.
                    Devicetype = (IP[3] & 0xE0) >> 5;
                    // The room is stored minus one in the low 5 bits, so 1 is added back.
                    Room = (IP[3] & 0x1F) + 1;
                    switch (Devicetype)
                    {
                        case 0:
                            ID[0] = 0x32;
                            break;
                        case 1:
                            ID[0] = 0x35;
                            break;
                        case 2:
                            ID[0] = 0x34;
                            break;
                    }

                    // The building is split the same way ID_2_Old splits it. For example, 123
                    // becomes 0x12 and 0x03.
                    ID[1] = (byte)IntToBCD((short)(Build / 10));
                    ID[2] = (byte)IntToBCD((short)(Build % 10));
                    ID[3] = (byte)IntToBCD((short)(Room / 100));
                    ID[4] = (byte)IntToBCD((short)(Room % 100));
                    ID[5] = 0;
                }
                else
                {
                    // The resident room is stored minus one in the top 5 bits of IP[3], and the
                    // number is stored minus one in the low 3 bits.
                    Room = ((IP[3] & 0xF8) >> 3) + 1;
                    Number = (IP[3] & 0x07) + 1;

                    ID[1] = (byte)IntToBCD((short)(Build / 10));
                    ID[2] = (byte)IntToBCD((short)(Build % 10));
                    ID[3] = (byte)IntToBCD((short)Unit);
                    ID[4] = (byte)IntToBCD((short)Room);
                    ID[5] = (byte)IntToBCD((short)Number);

                    if (ID[5] > 6)
                    {
                        ID[5] -= 6;
                        ID[0] = 98;
                    }
                    else if (ID[5] > 4 && ID[5] <= 6)
                    {
                        ID[5] -= 2;
                        ID[0] = 98;
                    }
                    else
                        ID[0] = 97;
                }
            }

            ID = ID_2_New(ID);
            return ID;
        }

        /// <summary>
        /// 得到设备组播IP地址()
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Num"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Get_MulticastIP(int Type, int Num, byte[] ID)
        {
            // Folding first keeps the unit within 1 to 63 and moves large units into a building
            // above 500.
            ID = ID_2_Old(ID);
            int Build, Unit, Room, FID;

            byte[] MulticastIP = new byte[4];

            switch (Type)
            {
                case NET_MULICASTIP:
                    FID = Num;
                    break;
                case UNIT_MULICASTIP:
                    // This reads the building from ID[1] and ID[2], as the other cases do.
                    Build = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);

                    // Worked example: building 2 and Num 5 give 512 + 1 * 2528 + 5 = 3045. No
                    // range check is made here.
                    FID = NET_FID_TOTAL + (Build - 1) * UNIT_OFFSET + Num;
                    break;
                case INDOOR_MULICASTIP:
                    Build = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    // Building 0 takes the 1023 encoding here too, as in the ID-to-IP conversion.
                    if (Build == 0)
                    {
                        Build = 1023;

                        Room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);

                        // Building 0 becomes 1023, so its group lies at the very end of the range.
                        // The room is added directly, without a unit offset.
                        FID = NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET + (Build - 1) * UNIT_OFFSET + Room;
                    }
                    else
                    {
                        Unit = BCDToInt(ID[3]);
                        if (Unit < 1 || Unit > FLOORNUMMAX)
                        {
                            ManagerCenter.Base.CYMessageBox.Show("户内组播楼层号超出范围！", "提示",
                                Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                            return BitConverter.GetBytes(0);
                        }
                        Room = BCDToInt(ID[4]);
                        if (Room < 1 || Room > ROOMNUMMAX)
                        {
                            ManagerCenter.Base.CYMessageBox.Show("户内组播房号超出范围！", "提示",
                                Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                            return BitConverter.GetBytes(0);
                        }

                        // Worked example: building 1, unit 2, room 3 give 512 + 512 + 0 + 32 + 3 =
                        // 1059.
                        FID = NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET + (Build - 1) * UNIT_OFFSET + (Unit - 1) * ROOMNUMMAX + Room;
                    }
                    break;
                // Only the three Type constants are accepted. Any other value gets the warning and
                // four zero bytes.
                default:
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中出现无效ID号！", "提示", 
                                    Base.CYMessageBox.CYButtons.AffirmCancle, Base.CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
            }

            MulticastIP[0] = 0xEE;
            MulticastIP[1] = (byte)((FID >> 16) & 0xff);
            MulticastIP[2] = (byte)((FID >> 8) & 0xff);
            MulticastIP[3] = (byte)((FID) & 0xff);

            return MulticastIP;
        }
    }
}
