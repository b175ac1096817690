/*
 * Converts six-byte BCD device IDs into 10.x.x.x addresses and back, and derives 238.x.x.x
 * multicast group addresses. In a 10.x.x.x address, the ten bits after the leading 10 hold a
 * building number. The next six bits hold a floor or slot, and the last byte packs a device number
 * with a room or door-station index. Indoor units with building 0 are stored as building 1023, and
 * the device types handled in the final branch use building 0. Change_IDToIPWithExcetion throws on
 * bad fields, while Change_IDToIP shows a message box, returns four zero bytes, and sends indoor
 * units through IPChangeDeal, which folds floors 0–9 with rooms above 32 into spare floor values.
 * Change_IPToID undoes the layout, using room_new2old to unfold those values, and Get_MulticastIP
 * builds group numbers, using MulticastIPChangeDeal for household groups.
 */
using System;
using System.Text;
using ManagerCenter.Base;

namespace ManagerCenter.Confige
{
    /// <summary>
    /// The class holds only constants, so instances carry no state and conversions can be called in
    /// any order.
    /// </summary>
    public class IPIDH_1
    {
        /// <summary>
        /// These three values are the Type selectors accepted by Get_MulticastIP; any other value
        /// shows an error and yields four zero bytes.
        /// </summary>
        public const int NET_MULICASTIP = 1;                  //网络组播IP标志
        public const int UNIT_MULICASTIP = 2;                 //楼栋单元组播IP标志
        public const int INDOOR_MULICASTIP = 3;               //楼栋单元入户组播IP标志
        /// <summary>
        /// 63 is the largest value of the six-bit field in the third address byte that holds the
        /// floor.
        /// </summary>
        private const Int32 FLOORNUMMAX = 63;         //最大楼层数
        /// <summary>
        /// Rooms are stored minus one in the low five bits of the last byte, so 32 is the most that
        /// fits; the remapping code also uses it as a block size.
        /// </summary>
        private const Int32 ROOMNUMMAX = 32;         //最大房间数
        /// <summary>
        /// Base added to every building-level multicast number; household numbers add it twice (512
        /// + 512 = 1024).
        /// </summary>
        private const Int32 NET_FID_TOTAL = 512;         //网络组播号数
        private const Int32 UNIT_HOME_FONCTION_OFFSET = 512;     //楼栋单元住户功能组播号偏移
        /// <summary>
        /// Stride between consecutive buildings in the multicast numbering: building n starts (n −
        /// 1) × 2528 above its base.
        /// </summary>
        private const Int32 UNIT_OFFSET = 2528;        //单元偏移量=512+32*32+32*3+6

        /// <summary>
        /// BCD码转二进制数
        /// </summary>
        public static Int16 BCDToInt(byte bcd)   //BCD转INT
        {
            // Reads a packed BCD byte as a decimal number, e.g. 0x47 gives 4 × 10 + 7 = 47; a byte
            // that isn't valid BCD, such as 0x1A, gives 1 × 10 + 10 = 20.
            return (Int16)(((bcd >> 12) & 0xf) * 1000 + ((bcd >> 8) & 0xf) * 100 + ((bcd >> 4) & 0xf) * 10 + ((bcd & 0xf)));
        }

        /// <summary>
        /// 转换为BCD码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Int16 IntToBCD(Int16 value)
        {
            // Packs each decimal digit into a nibble, e.g. 25 becomes 0x25 (37); callers cast the
            // result to byte, so only values below 100 survive intact.
            return (Int16)((value / 1000 << 12 & 0xf000) + (value % 1000 / 100 << 8 & 0x0f00) + (value % 100 / 10 << 4 & 0xf0) + (value % 10 & 0x0f));

        }

        /// <summary>
        /// ID转换为IP
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Change_IDToIPWithExcetion(byte[] ID)
        {
            Int32 equip;
            int devCode = 0;
            Int32 num;
            Int32 unit;
            Int32 floor;
            Int32 roomNum;
            byte[] IP = new byte[4];
            // The returned array is new and always four bytes; every invalid field raises
            // ArgumentException, and nothing is passed through IPChangeDeal, so only floors 1–63
            // and rooms 1–32 are accepted for indoor units.
            IP[0] = 10; // 10.X.X.X 网段
            equip = ID[0];
            // Indoor unit layout: ten building bits, six floor bits, then three bits for the
            // device number minus one and five bits for the room minus one.
            if (equip == 97)//室内机R-1
            {
                // The building number joins two BCD bytes as tens and units, so it can reach 99 ×
                // 10 + 99 = 1089, which is why values above 999 are rejected.
                unit = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", unit);
                if (unit > 999)
                {
                    throw new ArgumentException("ID转IP过程中楼栋号出现异常！");

                }
                // Building 0 is stored as 1023 (all ten bits set) so that Change_IPToID can tell
                // it from the building-0 layout of other device types.
                if (unit == 0)
                {
                    unit = 1023;
                    roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    num = BCDToInt(ID[5]);
                    IP[1] = Convert.ToByte(unit >> 2 & 0xff);
                    // Since & binds tighter than |, this is 0xC0 | ((roomNum >> 5) & 0xff); the
                    // room's upper bits fill the floor field and its low five bits go to IP[3],
                    // e.g. room 101 gives IP[2] 195 and IP[3] 5.
                    IP[2] = Convert.ToByte((unit & 0x03) << 6 | roomNum >> 5 & 0xff);
                    IP[3] = (byte)(roomNum & 31 | (num - 1) << 5);
                }
                else
                {

                    floor = BCDToInt(ID[3]);
                    Console.Write("Floor_Num={0} \n", floor);
                    // A floor of 0 is refused because a zero floor field is how Change_IPToID
                    // recognises door stations.
                    if (floor < 1 || floor > FLOORNUMMAX)
                    {

                        throw new ArgumentException("ID转IP过程中单元号出现异常！");
                    }

                    roomNum = BCDToInt(ID[4]);
                    Console.Write("Room_Num={0} \n", roomNum);
                    if (roomNum < 1 || roomNum > ROOMNUMMAX)
                    {
                        throw new ArgumentException("ID转IP过程中房号出现异常！");
                    }

                    num = BCDToInt(ID[5]);
                    Console.Write("Num={0} \n", num);
                    // Device numbers 1–6 are stored as 0–5 in the top three bits, leaving 6 and 7
                    // for the main indoor unit branch.
                    if (num < 1 || num > 6)
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
                    }
                    // Example: building 12, floor 5, room 3, device 2 gives 12 >> 2 = 3, (0 << 6)
                    // | 5 = 5 and (1 << 5) | 2 = 34, so 10.3.5.34.
                    IP[1] = Convert.ToByte(unit >> 2 & 0xff);
                    IP[2] = Convert.ToByte((unit & 0x03) << 6 | floor);
                    IP[3] = Convert.ToByte(((num - 1) << 5) | (roomNum - 1));
                }
            }
            else if (equip == 98)//主内机RK-1
            {
                unit = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", unit);
                if (unit > 999)
                {
                    throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                }
                if (unit == 0)
                {
                    unit = 1023;
                    roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    // The device number is shifted up by 6, so ID[5] values 1 and 2 land on 7 and
                    // 8 and never collide with indoor unit numbers.
                    num = BCDToInt(ID[5]) + 6;
                    IP[1] = Convert.ToByte(unit >> 2 & 0xff);
                    IP[2] = Convert.ToByte((unit & 0x03) << 6 | roomNum >> 5 & 0xff);
                    IP[3] = (byte)(roomNum & 31 | (num - 1) << 5);
                }
                else
                {

                    floor = BCDToInt(ID[3]);
                    Console.Write("Floor_Num={0} \n", floor);
                    if (floor < 1 || floor > FLOORNUMMAX)
                    {
                        throw new ArgumentException("ID转IP过程中单元号出现异常！");
                    }

                    roomNum = BCDToInt(ID[4]);
                    Console.Write("Room_Num={0} \n", roomNum);
                    if (roomNum < 1 || roomNum > ROOMNUMMAX)
                    {
                        throw new ArgumentException("ID转IP过程中房号出现异常！");
                    }

                    num = BCDToInt(ID[5]) + 6;
                    Console.Write("Num={0} \n", num);
                    // After the +6 shift only ID[5] of 1 or 2 passes, stored as 6 or 7 in the top
                    // three bits.
                    if (num < 7 || num > 8)
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
                    }
                    IP[1] = Convert.ToByte(unit >> 2 & 0xff);
                    IP[2] = Convert.ToByte((unit & 0x03) << 6 | floor);
                    IP[3] = Convert.ToByte(((num - 1) << 5) | (roomNum - 1));
                }
            }
            else if (equip == '2' || equip == '5' || equip == '4' || equip == '6')//门前机
            {
                // Door stations keep the building bits but leave the six floor bits at zero and
                // put their own number and type index in the last byte.
                unit = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", unit);
                if ((unit < 1) || (unit > 999))
                {
                    throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                }



                // The station number is read across ID[3] and ID[4] as a four-digit value, but
                // only 1–32 pass the check.
                num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                Console.Write("Num={0} \n", num);
                if (num < 1 || num > ROOMNUMMAX)
                {
                    throw new ArgumentException("ID转IP过程中编号出现异常！");
                }


                // The four door-station type codes map to indices 0–3 in the low three bits of the
                // last byte.
                switch (equip)
                {
                    case '2':
                        devCode = 0;
                        break;
                    case '5':
                        devCode = 1;
                        break;
                    case '4':
                        devCode = 2;
                        break;
                    case '6':
                        devCode = 3;
                        break;
                }

                IP[1] = Convert.ToByte(unit >> 2 & 0xff);
                IP[2] = Convert.ToByte((unit & 0x03) << 6);
                // Example: building 12, type '5', number 3 gives IP[2] 0 and IP[3] (2 << 3) | 1 =
                // 17, so 10.3.0.17.
                IP[3] = Convert.ToByte(((num - 1) << 3) | devCode);
            }
            else
            {
                // Every other ID[0] value lands here: the number comes from ID[1] and ID[2], and a
                // type code outside the switch leaves devCode at 0.
                num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Num={0} \n", num);
                if (num < 1 || num > ROOMNUMMAX)
                {
                    throw new ArgumentException("ID转IP过程中编号出现异常！");
                }

                switch (equip)
                {
                    case 0x11:
                        devCode = 0;
                        break;
                    case 0x12:
                        devCode = 1;
                        break;
                    case 0x13:
                        devCode = 2;
                        break;
                    case 0x15:
                        devCode = 3;
                        break;
                    case 0x14:
                        devCode = 4;
                        break;
                    case 0x16:
                        devCode = 5;
                        break;
                }
                // The building bits are all zero here, which Change_IPToID uses to pick this
                // layout, e.g. type 0x12 with number 12 gives 10.0.1.12.
                IP[1] = 0;
                IP[2] = Convert.ToByte(devCode);
                IP[3] = Convert.ToByte(num);
            }
            return IP;
        }
        /// <summary>
        /// IP转换
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="IP"></param>
        /// <returns></returns>
        public int IPChangeDeal(byte[] ID, byte[] IP)
        {
            Int32 num;
            Int32 starVal;
            Int32 endVal;
            Int32 unit;
            Int32 roomNum;
            Int32 imgNum = 0;
            Int32 localNum = 0;
            Int32 TempNum = 0;
            // Returns 1 after filling IP[0]–IP[3] in place, or 0 on any rejected input, leaving IP
            // untouched when ID[0] is neither 0x61 nor 0x62.
            if (ID == null || IP == null)
            {
                return 0;
            }

            // The ID type selects the allowed device number range: 1–6 as read, or ID[5] + 6
            // giving 7–8.
            if (ID[0] == 0x61)//R
            {
                num = BCDToInt(ID[5]);
                starVal = 1;
                endVal = 6;
            }
            else if (ID[0] == 0x62)//RK
            {
                num = BCDToInt(ID[5]) + 6;
                starVal = 7;
                endVal = 8;
            }
            else
            {
                return 0;
            }
            IP[0] = 10;
            // unit is the building number from ID[1] and ID[2]; TempNum joins floor and room as
            // floor × 100 + room.
            unit = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
            TempNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
            //楼层号
            imgNum = BCDToInt(ID[3]);
            //房间号
            roomNum = BCDToInt(ID[4]);

            // Rejects an all-zero floor and room, floors above 63, device numbers out of range,
            // and, for floors 10 and up, rooms outside 1–32; floors 0–9 may carry rooms up to 99
            // because they are remapped below.
            if (TempNum < 1 || imgNum > FLOORNUMMAX || num < starVal || num > endVal || ((imgNum > 9) && (roomNum > ROOMNUMMAX || roomNum < 1)))
            {
                return 0;
            }
            else
            {
                if (TempNum < 100)
                {
                    // Floor 0 with rooms 1–99 fills floor values 60–63 in blocks of 32, e.g. room
                    // 40 gives (39 / 32) = 1, floor 61 and room 40 − 32 = 8.
                    imgNum = 28 + (TempNum - 1) / ROOMNUMMAX + ROOMNUMMAX;
                    localNum = TempNum - ROOMNUMMAX * ((TempNum - 1) / ROOMNUMMAX);
                }
                else if (TempNum < 1000 && (TempNum % 100) == 0)
                {
                    // A whole-floor ID such as 300 (floors 1–9, room 00) goes to floor 63 with
                    // room floor + 3, e.g. 300 gives room 6, which sits after the rooms 1–3 that
                    // floor 0 rooms 97–99 take.
                    imgNum = FLOORNUMMAX;
                    localNum = (TempNum / 100 - 1) + 4;
                }
                else if (imgNum > 0 && imgNum < 10 && roomNum > ROOMNUMMAX && roomNum < 100)
                {
                    // Floors 1–9 with rooms 33–99 each take three floor values starting at 32 + 3
                    // × (floor − 1), e.g. floor 2, room 40 gives 3 + 1 + 32 = 36 and room 8.
                    imgNum = (imgNum - 1) * 3 + (roomNum - 1) / ROOMNUMMAX + ROOMNUMMAX;
                    localNum = roomNum - ROOMNUMMAX * ((roomNum - 1) / ROOMNUMMAX);
                }
                else
                {
                    // Floors 10–63, and floors 1–9 with rooms 1–32, keep their numbers unchanged.
                    localNum = roomNum;
                }
                // Same bit layout as the indoor branch of Change_IDToIPWithExcetion, written into
                // the caller's array.
                IP[1] = Convert.ToByte((unit >> 2) & 0xff);    //****** 00000011 11111111
                IP[2] = Convert.ToByte(((unit & 0x03) << 6) | imgNum);   //***** 11000000 00000000
                IP[3] = Convert.ToByte(((num - 1) << 5) | (localNum - 1));    //***** 11100000 00000000

                return 1;
            }
        }

        /// <summary>
        /// Applies the same four-way remap as IPChangeDeal to a floor × 100 + room value and
        /// returns the result in the same form, e.g. 300 becomes 6306 and 40 becomes 6108.
        /// </summary>
        private Int32 room_old2new(Int32 TempNum)
        {
            Int32 imgNum = 0;
            Int32 localNum = 0;

            Int32 tempImgNum = TempNum / 100;
            Int32 tempLocalNum = TempNum % 100;

            if (TempNum < 100)
            {
                imgNum = 28 + (TempNum - 1) / ROOMNUMMAX + ROOMNUMMAX;
                localNum = TempNum - ROOMNUMMAX * ((TempNum - 1) / ROOMNUMMAX);
            }
            else if (TempNum < 1000 && (TempNum % 100) == 0)
            {
                imgNum = FLOORNUMMAX;
                localNum = (TempNum / 100 - 1) + 4;
            }
            else if (tempImgNum > 0 && tempImgNum < 10 && tempLocalNum > ROOMNUMMAX && tempLocalNum < 100)
            {
                imgNum = (tempImgNum - 1) * 3 + (tempLocalNum - 1) / ROOMNUMMAX + ROOMNUMMAX;
                localNum = tempLocalNum - ROOMNUMMAX * ((tempLocalNum - 1) / ROOMNUMMAX);
            }
            else
            {
                imgNum = tempImgNum;
                localNum = tempLocalNum;
            }
            return imgNum * 100 + localNum;
        }


        //层 房间 y - (((y - 1) / 32) * 32)
        private Int32 room_new2old(Int32 TempNum)
        {
            // Undoes IPChangeDeal's remap: takes floor × 100 + room as read from an address and
            // returns the floor × 100 + room of the ID.
            Int32 imgNum = 0;
            Int32 localNum = 0;
            Int32 floorNum = TempNum / 100;
            Int32 roomNum = TempNum % 100;
            Int32 tempNum;
            // Floor 63 with rooms 4–12 goes back to a whole-floor ID, e.g. 6306 gives (6306 − 6304
            // + 1) × 100 = 300, floor 3 and room 0.
            if (TempNum >= 6304 && TempNum <= 6312)
            {
                tempNum = (TempNum - 6304 + 1) * 100;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else if (((TempNum >= 6001 && TempNum <= 6032)    //1栋 1--32 层 
                      || (TempNum >= 6101 && TempNum <= 6132) //2栋 1--32 层
                      || (TempNum >= 6201 && TempNum <= 6232) //3栋 1--32 层
                      || (TempNum >= 6301 && TempNum <= 6303)))
            {
               // Floor values 60–63 go back to floor 0, e.g. 6108 gives (61 − 60) × 32 + 8 = 40,
               // so room 40.
               tempNum = (floorNum - 60) * ROOMNUMMAX + roomNum;
               imgNum = tempNum / 100;
               localNum = tempNum % 100;
            }
            else if ((floorNum >= 33 && floorNum <= 34) || (floorNum == 35 && (roomNum >= 1 && roomNum <= 3)))
            {
                // Floor values 33–35 go back to floor 1 with room (field − 33) × 32 + room + 32,
                // e.g. floor 33, room 8 gives 140, floor 1 and room 40; the following branches
                // repeat this for floors 2–9.
                tempNum = 1 * 100 + (floorNum - 33) * ROOMNUMMAX + roomNum + ROOMNUMMAX;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else if ((floorNum >= 36 && floorNum <= 37) || (floorNum == 38 && (roomNum >= 1 && roomNum <= 3)))
            {
                tempNum = 2 * 100 + (floorNum - 36) * ROOMNUMMAX + roomNum + ROOMNUMMAX;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else if ((floorNum >= 39 && floorNum <= 40) || (floorNum == 41 && (roomNum >= 1 && roomNum <= 3)))
            {
                tempNum = 3 * 100 + (floorNum - 39) * ROOMNUMMAX + roomNum + ROOMNUMMAX;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else if ((floorNum >= 42 && floorNum <= 43) || (floorNum == 44 && (roomNum >= 1 && roomNum <= 3)))
            {
                tempNum = 4 * 100 + (floorNum - 42) * ROOMNUMMAX + roomNum + ROOMNUMMAX;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else if ((floorNum >= 45 && floorNum <= 46) || (floorNum == 47 && (roomNum >= 1 && roomNum <= 3)))
            {
                tempNum = 5 * 100 + (floorNum - 45) * ROOMNUMMAX + roomNum + ROOMNUMMAX;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else if ((floorNum >= 48 && floorNum <= 49) || (floorNum == 50 && (roomNum >= 1 && roomNum <= 3)))
            {
                tempNum = 6 * 100 + (floorNum - 48) * ROOMNUMMAX + roomNum + ROOMNUMMAX;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else if ((floorNum >= 51 && floorNum <= 52) || (floorNum == 53 && (roomNum >= 1 && roomNum <= 3)))
            {
                tempNum = 7 * 100 + (floorNum - 51) * ROOMNUMMAX + roomNum + ROOMNUMMAX;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else if ((floorNum >= 54 && floorNum <= 55) || (floorNum == 56 && (roomNum >= 1 && roomNum <= 3)))
            {
                tempNum = 8 * 100 + (floorNum - 54) * ROOMNUMMAX + roomNum + ROOMNUMMAX;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else if ((floorNum >= 57 && floorNum <= 58) || (floorNum == 59 && (roomNum >= 1 && roomNum <= 3)))
            {
                tempNum = 9 * 100 + (floorNum - 57) * ROOMNUMMAX + roomNum + ROOMNUMMAX;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            else
            {
                // Anything else, including floor values 1–31, is returned as given.
                tempNum = TempNum;
                imgNum = tempNum / 100;
                localNum = tempNum % 100;
            }
            return (imgNum * 100 + localNum);
        }
        /// <summary>
        /// ID转IP
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Change_IDToIP(byte[] ID)
        {
            Int32 equip;
            int devCode = 0;
            Int32 num;
            Int32 unit;
            Int32 roomNum;
            // Behaves like Change_IDToIPWithExcetion but never throws for bad fields: it shows a
            // message box and returns BitConverter.GetBytes(0), four zero bytes, so callers must
            // check for 0.0.0.0.
            byte[] IP = new byte[4];
            IP[0] = 10; // 10.X.X.X 网段
            equip = ID[0];
            if (equip == 0x61)
            {
                unit = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", unit);
                if (unit > 999)
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return System.BitConverter.GetBytes(0);
                }

                // Building 0 bypasses IPChangeDeal and uses the 1023 layout directly, so its floor
                // and room are not remapped.
                if (unit == 0)
                {
                    unit = 1023;
                    roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    num = BCDToInt(ID[5]);
                    IP[1] = Convert.ToByte(unit >> 2 & 0xff);
                    IP[2] = Convert.ToByte((unit & 0x03) << 6 | roomNum >> 5 & 0xff);
                    IP[3] = (byte)(roomNum & 31 | (num - 1) << 5);
                    return IP;
                }
                else
                {
                    // IPChangeDeal validates the floor, room and device number, applies the remap
                    // and fills IP in place; its 0 result turns into the zero-address return.
                    if (IPChangeDeal(ID, IP) != 1)
                    {
                        CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return System.BitConverter.GetBytes(0);
                    }
                    else
                    {
                        return IP;
                    }
                }
            }
            else if (equip == 0x62)
            {
                unit = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", unit);
                if (unit > 999)
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return System.BitConverter.GetBytes(0);
                }

                // Same as the 0x61 branch, with the device number shifted by 6 so it decodes as 7
                // or 8.
                if (unit == 0)
                {
                    unit = 1023;
                    roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    num = BCDToInt(ID[5]) + 6;
                    IP[1] = Convert.ToByte(unit >> 2 & 0xff);
                    IP[2] = Convert.ToByte((unit & 0x03) << 6 | roomNum >> 5 & 0xff);
                    IP[3] = (byte)(roomNum & 31 | (num - 1) << 5);
                    return IP;
                }
                else
                {
                    if (IPChangeDeal(ID, IP) != 1)
                    {
                        CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return System.BitConverter.GetBytes(0);
                    }
                    else
                    {
                        return IP;
                    }
                }
            }
            else if (equip == '2' || equip == '5' || equip == '4' || equip == '6')
            {
                // Door stations use the same checks and layout as in Change_IDToIPWithExcetion;
                // only the failure handling differs.
                unit = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", unit);
                if ((unit < 1) || (unit > 999))
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return System.BitConverter.GetBytes(0);
                }
                num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                Console.Write("Num={0} \n", num);
                if (num < 1 || num > ROOMNUMMAX)
                {
                    CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return System.BitConverter.GetBytes(0);
                }

                switch (equip)
                {
                    case '2':
                        devCode = 0;
                        break;
                    case '5':
                        devCode = 1;
                        break;
                    case '4':
                        devCode = 2;
                        break;
                    case '6':
                        devCode = 3;
                        break;
                }


                IP[1] = Convert.ToByte(unit >> 2 & 0xff);
                IP[2] = Convert.ToByte((unit & 0x03) << 6);
                IP[3] = Convert.ToByte(((num - 1) << 3) | devCode);
                return IP;
            }
            else
            {
                // Other device types follow the 10.0.devCode.num layout, with a number outside
                // 1–32 reported through the message box.
                num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Num={0} \n", num);
                if (num < 1 || num > ROOMNUMMAX)
                {
                    CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return System.BitConverter.GetBytes(0);
                }

                switch (equip)
                {
                    case 0x11:
                        devCode = 0;
                        break;
                    case 0x12:
                        devCode = 1;
                        break;
                    case 0x13:
                        devCode = 2;
                        break;
                    case 0x15:
                        devCode = 3;
                        break;
                    case 0x14:
                        devCode = 4;
                        break;
                    case 0x16:
                        devCode = 5;
                        break;
                }
                IP[1] = 0;
                IP[2] = Convert.ToByte(devCode);
                IP[3] = Convert.ToByte(num);
                return IP;
            }
        }
        /// <summary>
        /// IP转ID
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        public byte[] Change_IPToID(byte[] IP)
        {
            Int32 equip;
            Int16 num;
            int unit = 0;
            Int32 floor;
            Int32 roomNum;
            // Expects at least four bytes and also writes 10 into the caller's IP[0]; the returned
            // ID is a new six-byte array.
            byte[] ID = new byte[6];
            IP[0] = 10;
            unit = IP[1];                  // 10.X.X.X 网段
            unit <<= 2;

            unit += (IP[2] & 0xc0) >> 6;

            // Building 0 marks the layout used by the device types in the last branch of the
            // ID-to-IP methods.
            if (unit == 0)
            {
                num = IP[3];
                // The six low bits of IP[2] select the type code; 17–22 are 0x11–0x16, matching
                // the forward switch, and values above 5 leave ID[0] at 0.
                switch (IP[2] & 0x3f)
                {
                    case 0:
                        ID[0] = 17;
                        break;
                    case 1:
                        ID[0] = 18;
                        break;
                    case 2:
                        ID[0] = 19;
                        break;
                    case 3:
                        ID[0] = 21;
                        break;
                    case 4:
                        ID[0] = 20;
                        break;
                    case 5:
                        ID[0] = 22;
                        break;
                }
                ID[1] = (byte)IntToBCD((Int16)(num / 100));
                ID[2] = (byte)IntToBCD((Int16)(num % 100));
                ID[3] = 0;
                ID[4] = 0;
                ID[5] = 0;
            }
            else if (unit == 1023)
            {
                roomNum = IP[2] & 0x3f;
                roomNum <<= 5;
                roomNum += IP[3] & 0x1f;
                num = Convert.ToByte(((IP[3] & 0xe0) >> 5) + 1);

                ID[1] = 0;
                ID[2] = 0;
                ID[3] = (byte)IntToBCD((Int16)(roomNum / 100));
                ID[4] = (byte)IntToBCD((Int16)(roomNum % 100));
                ID[5] = (byte)IntToBCD(num);
                // For values 1–8 the BCD byte equals the number, so anything above 6 is a main
                // indoor unit and is shifted back to 1 or 2 under type 0x62.
                if (ID[5] > 6)
                {
                    ID[5] -= 6;
                    ID[0] = 0x62;
                }
                else
                {
                    ID[0] = 0x61;
                }
            }
            else
            {
                floor = IP[2] & 0x3f;
                // Indoor units never have floor value 0, because floor 0 is remapped to 60–63, so
                // a zero floor field means a door station.
                if (floor == 0)
                {
                    equip = IP[3] & 0x07;
                    // The low three bits give the type index and the upper five bits the station
                    // number minus one, e.g. 17 gives type '5' and number 3.
                    num = Convert.ToByte(((IP[3] & 0xf8) >> 3) + 1);

                    switch (equip)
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
                        case 3:
                            ID[0] = (byte)'6';
                            break;
                    }

                    // The building is split into tens and units for ID[1] and ID[2], reversing the
                    // tens-and-units join of the forward methods.
                    ID[1] = (byte)IntToBCD((Int16)(unit / 10));
                    ID[2] = (byte)IntToBCD((Int16)(unit % 10));
                    ID[3] = (byte)IntToBCD((Int16)(num / 100));
                    ID[4] = (byte)IntToBCD((Int16)(num % 100));
                    ID[5] = 0;
                }
                else
                {
                    // Room and device number are read back with one added, then the floor and room
                    // pass through room_new2old.
                    roomNum = (IP[3] & 0x1f) + 1;
                    num = Convert.ToByte(((IP[3] & 0xe0) >> 5) + 1);

                    int nNewNum = room_new2old(floor * 100 + roomNum);
                    floor = nNewNum / 100;
                    roomNum = nNewNum % 100;
                    ID[1] = (byte)IntToBCD((Int16)(unit / 10));
                    ID[2] = (byte)IntToBCD((Int16)(unit % 10));
                    ID[3] = (byte)IntToBCD((Int16)floor);
                    ID[4] = (byte)IntToBCD((Int16)roomNum);
                    ID[5] = (byte)IntToBCD(num);
                    if (ID[5] > 6)
                    {
                        ID[5] -= 6;
                        ID[0] = 0x62;
                    }
                    else
                    {
                        ID[0] = 0x61;
                    }
                }
            }

            return ID;

        }
        /// <summary>
        /// 组播IP转换
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Num"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Get_MulticastIP(Int32 Type, Int32 Num, byte[] ID)
        {
            Int32 Number;
            Int32 Unit;                     //楼栋号
            Int32 Room;                     //房间号
            // Returns 238 followed by the low 24 bits of the group number; numbers must stay below
            // 16,777,216 to remain distinct.
            byte[] MulticastIP = new byte[4];    //定义组播IP布尔数组
            switch (Type)
            {
                case NET_MULICASTIP:           //表示产生的为网络组播IP
                    // For a network group, Num is used directly as the group number.
                    Number = Num;
                    break;
                case UNIT_MULICASTIP:               //表示产生的为楼栋组播IP
                    // For a building group, the building is read from ID[1] and ID[2]; e.g.
                    // building 1 with Num 5 gives 512 + 0 + 5 = 517, so 238.0.2.5.
                    Unit = Header.BCDToInt(ID[1]) * 10 + Header.BCDToInt(ID[2]);
                    Number = NET_FID_TOTAL + (Unit - 1) * UNIT_OFFSET + Num;
                    break;
                case INDOOR_MULICASTIP:         //表示产生的为楼栋内单元组播IP
                    Unit = Header.BCDToInt(ID[1]) * 10 + Header.BCDToInt(ID[2]);
                    // Building 0 is treated as 1023, as in the unicast layout, and its floor and
                    // room are added as a four-digit number.
                    if (Unit == 0)
                    {
                        Unit = 1023;
                        Room = Header.BCDToInt(ID[3]) * 100 + Header.BCDToInt(ID[4]);
                        // Example: ID[3] and ID[4] giving 101 yields 1024 + 1022 × 2528 + 101 =
                        // 2,584,741, so 238.39.112.165.
                        Number = (NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET) + (Unit - 1) * UNIT_OFFSET + Room;
                    }
                    else
                    {
                        Number = 0;
                        // MulticastIPChangeDeal applies the same floor and room remap as
                        // IPChangeDeal before numbering the household.
                        if (MulticastIPChangeDeal(ID, ref Number) != 1)
                        {
                            CYMessageBox.Show("户内组播ID转IP异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                            return System.BitConverter.GetBytes(0); 
                        }   
                    }
                    break;
                // An unknown Type shows a message box and yields four zero bytes, like the other
                // failure paths.
                default:
                    CYMessageBox.Show("ID转IP过程中出现无效ID号！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return System.BitConverter.GetBytes(0);
            }
            MulticastIP[0] = 0xEE;                          //组播IP为238
            // The group number is split big-endian over the last three bytes; the masks keep each
            // value in 0–255 even for a negative number.
            MulticastIP[1] = Convert.ToByte((Number >> 16) & 0xFF);
            MulticastIP[2] = Convert.ToByte((Number >> 8) & 0xFF);
            MulticastIP[3] = Convert.ToByte(Number & 0xFF);
            return MulticastIP;
        }

        /// <summary>
        /// 户内组播号转换
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="MID"></param>
        /// <returns></returns>
        private int MulticastIPChangeDeal(byte[] ID, ref Int32 MID)
        {
            Int32 unit;
            Int32 imgNum = 0;
            Int32 localNum = 0;
            Int32 TempNum = 0;
            // Returns 1 and sets MID on success, or 0 without changing MID when ID is null or the
            // floor and room fail the checks.
            if (ID == null)
            {
                return 0;
            }

            unit = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
            TempNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
            //楼层号
            imgNum = BCDToInt(ID[3]);
            //房间号
            localNum = BCDToInt(ID[4]);

            // Same floor and room rules as IPChangeDeal, without the device number check, since a
            // household group covers every device in the home.
            if (TempNum < 1 || imgNum > FLOORNUMMAX || ((imgNum > 9) && (localNum > ROOMNUMMAX || localNum < 1)))
            {
                return 0;
            }
            else
            {
                // The remap cases match IPChangeDeal exactly, so a household maps to the same
                // floor and room fields as its unicast addresses.
                if (TempNum < 100)
                {
                    imgNum = 28 + (TempNum - 1) / ROOMNUMMAX + ROOMNUMMAX;
                    localNum = TempNum - ROOMNUMMAX * ((TempNum - 1) / ROOMNUMMAX);
                }
                else if (TempNum < 1000 && (TempNum % 100) == 0)
                {
                    imgNum = FLOORNUMMAX;
                    localNum = (TempNum / 100 - 1) + 4;
                }
                else if (imgNum > 0 && imgNum < 10 && localNum > ROOMNUMMAX && localNum < 100)
                {
                    imgNum = (imgNum - 1) * 3 + (localNum - 1) / ROOMNUMMAX + ROOMNUMMAX;
                    localNum = localNum - ROOMNUMMAX * ((localNum - 1) / ROOMNUMMAX);
                }

                // Example: building 1, floor 5, room 3 gives 1024 + 0 + 4 × 32 + 3 = 1155, which
                // Get_MulticastIP turns into 238.0.4.131.
                MID = (NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET) + (unit - 1) * UNIT_OFFSET + (imgNum - 1) * ROOMNUMMAX + localNum;
                return 1;
            }

        }
    }
}
