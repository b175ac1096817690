/*
 * Converts between a six-byte BCD device ID and a 10.x.y.z unicast address, and builds 238.x.y.z
 * multicast addresses. ID[0] is the device type, followed by building, floor/room and sub-number
 * digits, and the address bits are packed differently for each device family. Change_IDToIP and
 * Change_IDToIPWithExcetion both branch on ID[0]; the first reports bad input through CYMessageBox
 * and returns four zero bytes, while the second throws ArgumentException. For indoor devices in a
 * numbered building, Change_IDToIP delegates to IPChangeDeal, which folds room numbers above 32
 * into spare floor values 33 to 63; Change_IPToID undoes that folding through room_new2old, and
 * Get_MulticastIP applies the same folding in MulticastIPChangeDeal. The class keeps no instance
 * state, so its methods can be called in any order.
 */
using ManagerCenter.Base;
using System;
using System.Text;
using System.Windows.Forms;

namespace ManagerCenter.Confige
{
    /// <summary>
    /// Unicast layout used throughout: IP[1] plus the top two bits of IP[2] hold a 10-bit building
    /// number, the low six bits of IP[2] a floor, and IP[3] a 3-bit sub-number above a 5-bit room.
    /// Building 0 marks network devices and 0x3FF marks indoor devices that have building 0.
    /// </summary>
    public class IPIDH_1
    {
        // Multi Cast Type
        public const int NET_MULICASTIP = 1;
        /// <summary>
        /// Together with NET_MULICASTIP these select the branch in Get_MulticastIP; any other Type
        /// makes it show a warning and return four zero bytes.
        /// </summary>
        public const int UNIT_MULICASTIP = 2;
        public const int INDOOR_MULICASTIP = 3;
        // Define Macro
        private const int FLOORNUMMAX = 63;
        /// <summary>
        /// Slots per folded floor in MulticastIPChangeDeal's (newfloor - 1) * ROOMNUMMAX + newroom;
        /// a folded room never exceeds 32.
        /// </summary>
        private const int ROOMNUMMAX = 32;
        private const int NET_FID_TOTAL = 512;
        private const int UNIT_HOME_FONCTION_OFFSET = 512;
        /// <summary>
        /// Distance between the multicast blocks of consecutive buildings; an indoor ID lies from
        /// 513 up to 512 + 62 * 32 + 32 = 2528 above its building's unit base.
        /// </summary>
        private const int UNIT_OFFSET = 2528;
        #region 字节类型公共处理
        /// <summary>
        /// BCD码转换为转换成Int
        /// </summary>
        /// <param name="bcd">要转换的BCD码(byte)</param>
        /// <returns>转换成Int</returns>
        public static short BCDToInt(byte bcd)
        {
            // A byte has only two nibbles, so the shifts by 12 and 8 give zero and the result is
            // tens nibble * 10 + units nibble: 0x25 gives 25, and a non-BCD byte such as 0xFF
            // gives 165.
            return (short)((15 & (bcd >> 12)) * 1000 + (15 & (bcd >> 8)) * 100 + (15 & (bcd >> 4)) * 10 + (15 & bcd));
        }
        /// <summary>
        /// Int码转换为转BCD码
        /// </summary>
        /// <param name="value">要转换为的Int 值</param>
        /// <returns>转换为BCD码</returns>
        public static short IntToBCD(short value)
        {
            // Packs four decimal digits into nibbles, so 1234 gives 0x1234; callers cast to byte
            // to keep the last two digits, or shift right by 8 to get the first two.
            return (short)((((value / 1000) << 12) & 0xF000) + ((((value % 1000) / 100) << 8) & 0x0F00) + ((((value % 100) / 10) << 4) & 0x00F0) + ((value % 10) & 0x000F));
        }
        #endregion
        /// <summary>
        /// H(R1-150-0)ID转IP
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>转换后的IP字节</returns>
        public byte[] Change_IDToIPWithExcetion(byte[] ID)
        {
            // Rejects out-of-range fields by throwing ArgumentException and does no room folding,
            // so a numbered building only accepts floors 1..63 and rooms 1..32; Change_IDToIP
            // accepts more through IPChangeDeal.
            int DeviceType;
            int sip = 0;
            int TempNum, floor, room, num;
            byte[] IP = new byte[4];
            // 10 is the first octet of every address this method returns.
            IP[0] = 0x0A;
            DeviceType = ID[0];
            if (DeviceType == 0x61)
            {
                // Building from two BCD bytes read as tens and units: 0x01, 0x02 gives 1 * 10 + 2
                // = 12 and 0x12, 0x03 gives 123, so the largest reachable value is 99 * 10 + 99 =
                // 1089, hence the check against 999.
                TempNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (TempNum > 999)
                {
                    string sz;
                    sz = "ID转IP过程中楼栋号出现异常！";
                    throw (new ArgumentException(sz));
                }
                // Building 0 is stored as 0x3FF, which sets all ten building bits; the four-digit
                // floor*100+room value then spans the low six bits of IP[2] and the low five of
                // IP[3], and num - 1 fills the top three bits of IP[3].
                if (TempNum == 0)
                {
                    TempNum = 0x3FF;
                    floor = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    num = BCDToInt(ID[5]);
                    IP[1] = (byte)((TempNum >> 2) & 0xFF);
                    IP[2] = (byte)(((TempNum & 0x03) << 6) | ((floor >> 5) & 0xFF));
                    IP[3] = (byte)((floor & 0x1F) | (((num - 1) << 5) & 0xE0));
                }
                else
                {
                    // In a numbered building the floor must fit the six free bits of IP[2]
                    // (1..63), the room the five low bits of IP[3] (1..32), and num the top three
                    // bits (1..6).
                    floor = BCDToInt(ID[3]);
                    if ((floor < 1) || (floor > FLOORNUMMAX))
                    {
                        string sz;
                        sz = "ID转IP过程中单元号出现异常！";
                        throw (new ArgumentException(sz));
                    }
                    room = BCDToInt(ID[4]);
                    if ((room < 1) || (room > 32))
                    {
                        string sz;
                        sz = "ID转IP过程中房号出现异常！";
                        throw (new ArgumentException(sz));
                    }
                    num = BCDToInt(ID[5]);
                    if ((num < 1) || (num > 6))
                    {
                        string sz;
                        sz = "ID转IP过程中编号出现异常！";
                        throw (new ArgumentException(sz));
                    }
                    // Example: building 12, floor 3, room 5, num 2 gives IP[1] = 3, IP[2] = 0 << 6
                    // | 3 = 3 and IP[3] = 1 << 5 | 4 = 36, so 10.3.3.36.
                    IP[1] = (byte)((TempNum >> 2) & 0xFF);
                    IP[2] = (byte)(((TempNum & 0x03) << 6) | floor);
                    IP[3] = (byte)(((num - 1) << 5) | (room - 1));
                }
            }
            else if (DeviceType == 0x62)
            {
                TempNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (TempNum > 999)
                {
                    string sz;
                    sz = "ID转IP过程中楼栋号出现异常！";
                    throw (new ArgumentException(sz));
                }
                if (TempNum == 0)
                {
                    TempNum = 0x3FF;
                    floor = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    // Secondary door stations take sub-numbers 7 and 8, after the six indoor phone
                    // slots, so ID[5] must be 1 or 2 and the top three bits of IP[3] become 6 or
                    // 7.
                    num = BCDToInt(ID[5]) + 6;
                    IP[1] = (byte)((TempNum >> 2) & 0xFF);
                    IP[2] = (byte)(((TempNum & 0x03) << 6) | ((floor >> 5) & 0xFF));
                    IP[3] = (byte)((floor & 0x1F) | (((num - 1) << 5) & 0xE0));
                }
                else
                {
                    floor = BCDToInt(ID[3]);
                    if ((floor < 1) || (floor > FLOORNUMMAX))
                    {
                        string sz;
                        sz = "ID转IP过程中单元号出现异常！";
                        throw (new ArgumentException(sz));
                    }
                    room = BCDToInt(ID[4]);
                    if ((room < 1) || (room > 32))
                    {
                        string sz;
                        sz = "ID转IP过程中房号出现异常！";
                        throw (new ArgumentException(sz));
                    }
                    num = BCDToInt(ID[5]) + 6;
                    if ((num < 7) || (num > 8))
                    {
                        string sz;
                        sz = "ID转IP过程中编号出现异常！";
                        throw (new ArgumentException(sz));
                    }
                    IP[1] = (byte)((TempNum >> 2) & 0xFF);
                    IP[2] = (byte)(((TempNum & 0x03) << 6) | floor);
                    IP[3] = (byte)(((num - 1) << 5) | (room - 1));
                }
            }
            else if ((DeviceType == 0x32) || (DeviceType == 0x35) || (DeviceType == 0x34) || (DeviceType == 0x36))
            {
                // Unit devices need building 1..999 because building 0 marks a network device; the
                // floor bits of IP[2] stay 0, which is how Change_IPToID recognises this family.
                TempNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((TempNum < 1) || (TempNum > 999))
                {
                    string sz;
                    sz = "ID转IP过程中楼栋号出现异常！";
                    throw (new ArgumentException(sz));
                }
                // Read as a four-digit value but limited to 1..32 so that number - 1 fits the five
                // bits above the 3-bit type code in IP[3].
                room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                if ((room < 1) || (room > 32))
                {
                    string sz;
                    sz = "ID转IP过程中编号出现异常！";
                    throw (new ArgumentException(sz));
                }
                switch (DeviceType)
                {
                    case 0x32: sip = 0; break;
                    case 0x35: sip = 1; break;
                    case 0x34: sip = 2; break;
                    case 0x36: sip = 3; break;
                }
                // Example: type 0x35, building 5, number 2 gives IP[1] = 1, IP[2] = 1 << 6 = 64
                // and IP[3] = 1 << 3 | 1 = 9, so 10.1.64.9.
                IP[1] = (byte)((TempNum >> 2) & 0xFF);
                IP[2] = (byte)((TempNum & 0x03) << 6);
                IP[3] = (byte)(((room - 1) << 3) | sip);
            }
            else
            {
                // Any other type is encoded as a network device with building bits 0: the type
                // code goes in IP[2] and the number itself, not minus one, in IP[3]. A type
                // without a case keeps code 0, the same code as 0x11.
                room = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((room < 1) || (room > 32))
                {
                    string sz;
                    sz = "ID转IP过程中编号出现异常！";
                    throw (new ArgumentException(sz));
                }
                switch (DeviceType)
                {
                    case 0x11: sip = 0; break;
                    case 0x12: sip = 1; break;
                    case 0x13: sip = 2; break;
                    case 0x15: sip = 3; break;
                    case 0x14: sip = 4; break;
                    case 0x16: sip = 5; break;
                }
                IP[1] = (byte)(0);
                IP[2] = (byte)(sip);
                IP[3] = (byte)(room);
            }
            return IP;
        }
        /// <summary>
        /// ID转IP的封装过程
        /// </summary>
        /// <param name="ID">要转换的ID(byte[])</param>
        /// <param name="IP">转换后的IP(byte[])</param>
        /// <returns>int 型返回值是分配方式</returns>
        public int IPChangeDeal(byte[] ID,byte[] IP)
        {
            // Writes IP[1..3] into the caller's array and returns 1. It returns 0 when either
            // array is null or ID[0] is neither 0x61 nor 0x62, before writing anything, and also
            // when a field is out of range, after IP[0] has already been set.
            int sip, room_max;
            int TempNum = 0;
            int floor = 0;
            int room = 0;
            int num, roomnum, newfloor, newroom;
            if ((ID == null) || (IP == null))
                return 0;

            if (ID[0] == 0x61)
            {
                num = BCDToInt(ID[5]);
                // sip and room_max are the lowest and highest allowed sub-number: 1..6 for indoor
                // phones, and 7..8 (ID[5] of 1 or 2) for secondary door stations.
                sip = 1;
                room_max = 6;
            }
            else if (ID[0] == 0x62)
            {
                num = BCDToInt(ID[5]) + 6;
                sip = 7;
                room_max = 8;
            }
            else
                return 0;

            IP[0] = 0x0A;
            TempNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
            // room is floor and room read as one four-digit number, while floor and roomnum are
            // its two halves; both forms are used to choose a folding case below.
            room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
            floor = BCDToInt(ID[3]);
            roomnum = BCDToInt(ID[4]);
            // Floors above 9 must keep rooms within 1..32, because only floors 0..9 have folding
            // rules for larger room numbers.
            if (room < 1 || floor > 63 || num < sip || num > room_max || (floor > 9 && (roomnum > 32 || roomnum < 1)))
                return 0;

            // Floor 0 with rooms 1..99 folds onto floors 60..63, 32 rooms each: room 40 gives 39 /
            // 32 = 1, so floor 61 and room 40 - 32 = 8.
            if (room < 100)
            {
                newfloor = 28 + (room - 1) / 32 + 32;
                newroom = room - 32 * ((room - 1) / 32);
            }
            else if ((room < 1000) && (room % 100 == 0))
            {
                newfloor = 0x3F;
                newroom = 4 + (room / 100 - 1);
            }
            else if ((floor > 0) && (floor < 10) && (roomnum > 32) && (roomnum < 100))
            {
                newfloor = (floor - 1) * 3 + (roomnum - 1) / 32 + 32;
                newroom = roomnum - 32 * ((roomnum - 1) / 32);
            }
            else
            {
                // Everything else keeps its floor and room as they are, for example floor 12 room
                // 5.
                newfloor = floor;
                newroom = roomnum;
            }
            // Convert.ToByte throws OverflowException for a value outside 0..255 instead of
            // truncating it.
            IP[1] = Convert.ToByte((TempNum >> 2) & 0xFF);
            IP[2] = Convert.ToByte(((TempNum & 0x03) << 6) | newfloor);
            // Worked example: ID 61 01 02 00 40 02 gives building 12, room 40 folded to floor 61
            // room 8, and num 2, so IP[2] = 61, IP[3] = 1 << 5 | 7 = 39, giving 10.3.61.39.
            IP[3] = Convert.ToByte(((num - 1) << 5) | (newroom - 1));
            return 1;
        }
        /// <summary>
        /// Applies the same folding as IPChangeDeal to a floor*100+room number and returns the
        /// folded floor*100+room: 40 gives 6108, 300 gives 6306 and 140 gives 3308.
        /// </summary>
        private int room_old2new(int TempNum)
        {
            int floor = 0;
            int room = 0;
            int tempfloor;
            int temproom;
            tempfloor = TempNum / 100;
            temproom = TempNum % 100;

            if (TempNum < 100)
            {
                floor = 28 + (TempNum - 1) / 32 + 32;
                room = TempNum - 32 * ((TempNum - 1) / 32);
            }
            else if ((TempNum < 1000) && (TempNum % 100 == 0))
            {
                floor = 0x3F;
                room = 4 + TempNum / 100 - 1;
            }
            else if ((tempfloor > 0) && (tempfloor < 10) && (temproom > 32) && (temproom < 100))
            {
                floor = (tempfloor - 1) * 3 + (temproom - 1) / 32 + 32;
                room = temproom - 32 * ((temproom - 1) / 32);
            }
            else
            {
                floor = tempfloor;
                room = temproom;
            }
            return floor * 100 + room;
        }
        /// <summary>
        /// Inverse of the folding: takes the floor field times 100 plus the room and returns the
        /// original floor*100+room; values outside the folded ranges are returned unchanged.
        /// </summary>
        private int room_new2old(int TempNum)
        {
            int floor = 0;
            int room = 0;
            int tempfloor;
            int temproom;
            tempfloor = TempNum / 100;
            temproom = TempNum % 100;
            int tempnum;
            // Floor 63 rooms 4..12 came from whole hundreds: 6306 gives (6306 - 6303) * 100 = 300.
            if (TempNum >= 6304 && TempNum <= 6312)
            {
                tempnum = (TempNum - 6303) * 100;
                floor = tempnum / 100;
                room = tempnum % 100;
                return floor * 100 + room;
            }
            // Floors 60..62 and floor 63 rooms 1..3 came from floor 0: 6108 gives 1 * 32 + 8 = 40,
            // and 6303 gives 99.
            if ((TempNum >= 6001 && TempNum <= 6032) || (TempNum >= 6101 && TempNum <= 6132)
                || (TempNum >= 6201 && TempNum <= 6232) || (TempNum >= 6301 && TempNum <= 6303))
            {
                tempnum = (tempfloor - 60) * 32 + temproom;
                floor = tempnum / 100;
                room = tempnum % 100;
            }
            else if ((tempfloor >= 33 && tempfloor <= 34) || (tempfloor == 35 && (temproom >= 1 && temproom <= 3)))
            {
                tempnum = 100 + (tempfloor - 33) * 32 + temproom + 32;
                floor = tempnum / 100;
                room = tempnum % 100;
            }
            else if ((tempfloor >= 36 && tempfloor <= 37) || (tempfloor == 38 && (temproom >= 1 && temproom <= 3)))
            {
                tempnum = 200 + (tempfloor - 36) * 32 + temproom + 32;
                floor = tempnum / 100;
                room = tempnum % 100;
            }
            else if ((tempfloor >= 39 && tempfloor <= 40) || (tempfloor == 41 && (temproom >= 1 && temproom <= 3)))
            {
                tempnum = 300 + (tempfloor - 39) * 32 + temproom + 32;
                floor = tempnum / 100;
                room = tempnum % 100;
            }
            else if ((tempfloor >= 42 && tempfloor <= 43) || (tempfloor == 44 && (temproom >= 1 && temproom <= 3)))
            {
                tempnum = 400 + (tempfloor - 42) * 32 + temproom + 32;
                floor = tempnum / 100;
                room = tempnum % 100;
            }
            else if ((tempfloor >= 45 && tempfloor <= 46) || (tempfloor == 47 && (temproom >= 1 && temproom <= 3)))
            {
                tempnum = 500 + (tempfloor - 45) * 32 + temproom + 32;
                floor = tempnum / 100;
                room = tempnum % 100;
            }
            else if ((tempfloor >= 48 && tempfloor <= 49) || (tempfloor == 50 && (temproom >= 1 && temproom <= 3)))
            {
                tempnum = 600 + (tempfloor - 48) * 32 + temproom + 32;
                floor = tempnum / 100;
                room = tempnum % 100;
            }
            else if ((tempfloor >= 51 && tempfloor <= 52) || (tempfloor == 53 && (temproom >= 1 && temproom <= 3)))
            {
                tempnum = 700 + (tempfloor - 51) * 32 + temproom + 32;
                floor = tempnum / 100;
                room = tempnum % 100;
            }
            else if ((tempfloor >= 54 && tempfloor <= 55) || (tempfloor == 56 && (temproom >= 1 && temproom <= 3)))
            {
                tempnum = 800 + (tempfloor - 54) * 32 + temproom + 32;
                floor = tempnum / 100;
                room = tempnum % 100;
            }
            else if ((tempfloor >= 57 && tempfloor <= 58) || (tempfloor == 59 && (temproom >= 1 && temproom <= 3)))
            {
                tempnum = 900 + (tempfloor - 57) * 32 + temproom + 32;
                floor = tempnum / 100;
                room = tempnum % 100;
            }

            else
            {
                // Unfolded values such as 1205 pass through unchanged.
                tempnum = TempNum;
                floor = tempnum / 100;
                room = tempnum % 100;
            }

            return floor * 100 + room;
        }

        /// <summary>
        /// H(R1-150-0)的ID转换为IP
        /// </summary>
        public byte[] Change_IDToIP(byte[] ID)
        {
            // Uses the same layout as Change_IDToIPWithExcetion, but on an error it shows a
            // warning and returns BitConverter.GetBytes(0), four zero bytes. Indoor devices in a
            // numbered building go through IPChangeDeal, so room numbers above 32 are folded
            // rather than rejected.
            int DeviceType;
            int sip = 0;
            int TempNum, floor, room, num;
            byte[] IP = new byte[4];
            IP[0] = 0x0A;
            DeviceType = ID[0];
            if (DeviceType == 0x61)
            {
                TempNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (TempNum > 999)
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
                }
                // Building 0 does not use IPChangeDeal; it packs the four-digit room value under
                // the 0x3FF building marker.
                if (TempNum == 0)
                {
                    TempNum = 0x3FF;
                    floor = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    num = BCDToInt(ID[5]);
                    IP[1] = (byte)((TempNum >> 2) & 0xFF);
                    IP[2] = (byte)(((TempNum & 0x03) << 6) | ((floor >> 5) & 0xFF));
                    IP[3] = (byte)((floor & 0x1F) | (((num - 1) << 5) & 0xE0));
                }
                else
                {
                    // On success IPChangeDeal fills IP[1..3] of this same array; any other return
                    // means the type or a field was out of range.
                    if (this.IPChangeDeal(ID, IP) != 1)
                    {
                        CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Warning);
                        return BitConverter.GetBytes(0);
                    }
                }
            }
            else if (DeviceType == 0x62)
            {
                TempNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (TempNum > 999)
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
                }
                if (TempNum == 0)
                {
                    TempNum = 0x3FF;
                    floor = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    num = BCDToInt(ID[5]) + 6;
                    IP[1] = (byte)((TempNum >> 2) & 0xFF);
                    IP[2] = (byte)(((TempNum & 0x03) << 6) | ((floor >> 5) & 0xFF));
                    IP[3] = (byte)((floor & 0x1F) | (((num - 1) << 5) & 0xE0));
                }
                else
                {
                    if (this.IPChangeDeal(ID, IP) != 1)
                    {
                        CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Warning);
                        return BitConverter.GetBytes(0);
                    }
                }
            }
            else if ((DeviceType == 0x32) || (DeviceType == 0x35) || (DeviceType == 0x34) || (DeviceType == 0x36))
            {
                // Unit devices are encoded as in Change_IDToIPWithExcetion: type code in the low
                // three bits of IP[3] and floor bits left at 0.
                TempNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((TempNum < 1) || (TempNum > 999))
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
                }
                room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                if ((room < 1) || (room > 32))
                {
                    CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
                }
                switch (DeviceType)
                {
                    case 0x32: sip = 0; break;
                    case 0x35: sip = 1; break;
                    case 0x34: sip = 2; break;
                    case 0x36: sip = 3; break;
                }
                IP[1] = (byte)((TempNum >> 2) & 0xFF);
                IP[2] = (byte)((TempNum & 0x03) << 6);
                IP[3] = (byte)(((room - 1) << 3) | sip);
            }
            else
            {
                // Network devices: building bits 0, type code in IP[2] and the number in IP[3];
                // types other than 0x11..0x16 keep code 0.
                room = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((room < 1) || (room > 32))
                {
                    CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
                }
                switch (DeviceType)
                {
                    case 0x11: sip = 0; break;
                    case 0x12: sip = 1; break;
                    case 0x13: sip = 2; break;
                    case 0x15: sip = 3; break;
                    case 0x14: sip = 4; break;
                    case 0x16: sip = 5; break;
                }
                IP[1] = (byte)(0);
                IP[2] = (byte)(sip);
                IP[3] = (byte)(room);
            }
            return IP;
        }
        /// <summary>
        /// H(R1-150-0)的IP转换为ID
        /// </summary>
        public byte[] Change_IPToID(byte[] IP)
        {
            // Decodes by the 10-bit building field first and then by the floor field, choosing
            // among network, building-0 indoor, unit and indoor devices. It also overwrites IP[0]
            // of the caller's array with 0x0A.
            int TempNum = 0;
            short floor, room, babyroom, building;
            int tempnum1, newnum;
            byte[] ID = new byte[6];
            IP[0] = 0x0A;
            TempNum = (IP[1]);
            TempNum <<= 2;
            TempNum = TempNum + ((IP[2] & 0xC0) >> 6);
            // Building 0 means a network device, whose type code is in IP[2] and number in IP[3];
            // codes 6..63 leave ID[0] at 0.
            if (TempNum == 0)
            {
                floor = IP[3];
                switch (IP[2] & 0x3F)
                {
                    case 0: ID[0] = 0x11; break;
                    case 1: ID[0] = 0x12; break;
                    case 2: ID[0] = 0x13; break;
                    case 3: ID[0] = 0x15; break;
                    case 4: ID[0] = 0x14; break;
                    case 5: ID[0] = 0x16; break;
                }
                // The number is split into hundreds and remainder, so the forward formula ID[1] *
                // 10 + ID[2] gives it back for numbers up to 99.
                tempnum1 = (short)(floor / 100);
                babyroom = (short)(floor % 100);
                ID[1] = (byte)IntToBCD((short)(tempnum1));
                ID[2] = (byte)IntToBCD((short)(babyroom));
                ID[3] = (byte)(0);
                ID[4] = (byte)(0);
                ID[5] = (byte)(0);
            }
            else if (TempNum == 0x3FF)
            {
                // For 0x3FF, the eleven low bits hold the four-digit room value and the top three
                // bits of IP[3] hold num - 1; a num above 6 means a secondary door station.
                TempNum = (IP[2] & 0x3F);
                TempNum <<= 5;
                TempNum += (IP[3] & 0x1F);
                floor = (byte)(((IP[3] & 0xE0) >> 5) + 1);
                ID[1] = (byte)(0);
                ID[2] = (byte)(0);
                ID[3] = (byte)(IntToBCD((short)(TempNum / 100)));
                ID[4] = (byte)(IntToBCD((short)(TempNum % 100)));
                ID[5] = (byte)(IntToBCD((short)floor));
                // ID[5] holds BCD but is compared as a plain number, which gives the same result
                // for values 1..8.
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
                tempnum1 = (IP[2] & 0x3F);
                // Floor field 0 marks a unit device: its type code is the low three bits of IP[3]
                // and its number the upper five bits plus 1; codes 4..7 leave ID[0] at 0.
                if (tempnum1 == 0)
                {
                    babyroom = (short)(IP[3] & 7);
                    floor = (short)(((IP[3] & 0xF8) >> 3) + 1);
                    switch (babyroom)
                    {
                        case 0: ID[0] = 0x32; break;
                        case 1: ID[0] = 0x35; break;
                        case 2: ID[0] = 0x34; break;
                        case 3: ID[0] = 0x36; break;
                    }
                    // Here babyroom and room hold the building's tens and units, so building 123
                    // becomes ID[1] = 0x12 and ID[2] = 0x03, which the forward formula reads back
                    // as 12 * 10 + 3.
                    babyroom = (short)(TempNum / 10);
                    room = (short)(TempNum % 10);
                    tempnum1 = (short)(floor / 100);
                    floor = (short)(floor % 100);
                    ID[1] = (byte)IntToBCD((short)babyroom);
                    ID[2] = (byte)IntToBCD((short)room);
                    ID[3] = (byte)IntToBCD((short)tempnum1);
                    ID[4] = (byte)IntToBCD((short)floor);
                    ID[5] = (byte)(0);
                }
                else
                {
                    // Indoor device: the room is the five low bits plus 1, num the top three bits
                    // plus 1, and room_new2old turns the folded floor and room back into the
                    // four-digit room value.
                    babyroom = (short)((IP[3] & 0x1F) + 1);
                    floor = (short)(((IP[3] & 0xE0) >> 5) + 1);
                    building = (short)(TempNum / 10);
                    room = (short)(TempNum % 10);
                    newnum = room_new2old(tempnum1 * 100 + babyroom);
                    tempnum1 = newnum / 100;
                    babyroom = (short)(newnum % 100);
                    ID[1] = (byte)IntToBCD((short)building);
                    ID[2] = (byte)IntToBCD((short)room);
                    ID[3] = (byte)IntToBCD((short)tempnum1);
                    ID[4] = (byte)IntToBCD((short)babyroom);
                    ID[5] = (byte)IntToBCD((short)floor);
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
        //得到组播的IP地址
        public byte[] Get_MulticastIP(int Type, int Num, byte[] ID)
        {
            // Builds 238.x.y.z from a 24-bit multicast number. Network groups use Num as it is,
            // unit groups sit in per-building blocks of 2528 starting at 512, and indoor groups
            // sit 512 above their building's unit base.
            int DeviceType;
            int TempNum;
            int tempnum1;
            int MulticastID = 0;
            byte[] IP = new byte[4];
            switch (Type)
            {
                case NET_MULICASTIP:
                    {
                        DeviceType = Num;
                        MulticastID = Num;
                    }
                    break;

                case UNIT_MULICASTIP:
                    {
                        // In the unit case the building is read from ID[1..2], as in the indoor
                        // case.
                        TempNum = Header.BCDToInt((byte)ID[1]) * 10 + Header.BCDToInt((byte)ID[2]);
                        DeviceType = Num;
                        // Example: building 3, Num 5 gives 512 + 2 * 2528 + 5 = 5573, so
                        // 238.0.21.197.
                        MulticastID = NET_FID_TOTAL + (TempNum - 1) * UNIT_OFFSET +  DeviceType;
                    }
                    break;

                case INDOOR_MULICASTIP:
                    {
                        TempNum = Header.BCDToInt(ID[1]) * 10 + Header.BCDToInt(ID[2]);
                        // Building 0 is treated as building 0x3FF, so its indoor groups are 1024 +
                        // 1022 * 2528 = 2584640 plus the four-digit room value.
                        if (TempNum == 0)
                        {
                            TempNum = 0x3FF;
                            tempnum1 = Header.BCDToInt(ID[3]) * 100 + Header.BCDToInt(ID[4]);
                            MulticastID = NET_FID_TOTAL + NET_FID_TOTAL + (TempNum - 1) * UNIT_OFFSET +  tempnum1;
                        }
                        else
                        {
                            MulticastID = 0;
                            // MulticastIPChangeDeal folds the room and writes the number through
                            // MID; a return of 0 means the room fields were out of range.
                            if (MulticastIPChangeDeal(ID, ref MulticastID) != 1)
                            {
                                CYMessageBox.Show("户内组播ID转IP异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Warning);
                                return BitConverter.GetBytes(0);
                            }
                        }
                    }
                    break;

                default:
                    CYMessageBox.Show("ID转IP过程中出现无效ID号！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Warning);
                    return BitConverter.GetBytes(0);
            }
            // 238 lies in the IPv4 multicast range; only the low 24 bits of MulticastID are kept.
            IP[0] = 0xEE;
            IP[1] = (byte)((MulticastID >> 16) & 0xFF);
            IP[2] = (byte)((MulticastID >> 8) & 0xFF);
            IP[3] = (byte)(MulticastID & 0xFF);
            return IP;
        }
        //数据值转换成组播地址
        private int MulticastIPChangeDeal(byte[] ID, ref int MID)
        {
            // Validates and folds the room as IPChangeDeal does, with no device type or
            // sub-number, and writes 1024 + (building - 1) * 2528 + (folded floor - 1) * 32 +
            // folded room into MID. It returns 0 and leaves MID unchanged when ID is null or a
            // field is out of range.
            int TempNum = 0;
            int floor = 0;
            int room = 0;
            int num, newfloor, newroom;
            if (ID == null)
                return 0;
            TempNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
            room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
            floor = BCDToInt(ID[3]);
            num = BCDToInt(ID[4]);
            if ((room < 1) || (floor > 63) || (floor > 9 && (num > 32 || num < 1)))
                return 0;
            if (room < 100)
            {
                newfloor = 28 + (room - 1) / 32 + 32;
                newroom = room - 32 * ((room - 1) / 32);
            }
            else if ((room < 1000) && (room % 100 == 0))
            {
                newfloor = 0x3F;
                newroom = 4 + (room / 100 - 1);
            }
            else if ((floor > 0) && (floor < 10) && (num > 32) && (num < 100))
            {
                newfloor = (floor - 1) * 3 + (num - 1) / 32 + 32;
                newroom = num - 32 * ((num - 1) / 32);
            }
            else
            {
                newfloor = floor;
                newroom = num;
            }
            // Example: building 12, room 40 folds to floor 61 room 8, so 1024 + 11 * 2528 + 60 *
            // 32 + 8 = 30760, which Get_MulticastIP turns into 238.0.120.40.
            MID = NET_FID_TOTAL + NET_FID_TOTAL + (TempNum - 1) * UNIT_OFFSET + (newfloor - 1) * ROOMNUMMAX + newroom;
            return 1;
        }
    }
}
