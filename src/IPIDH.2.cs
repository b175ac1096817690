/*
 * Converts between 6-byte BCD device IDs and 10.x.x.x addresses, and also derives 238.x.x.x
 * multicast addresses for a network, a building unit or a single home. The ID-to-IP and IP-to-ID
 * methods use the same bit packing as Header. Change_IDToIPWithExcetion reports a bad field by
 * throwing ArgumentException, while Change_IDToIP shows an error box and returns four zero bytes.
 * Get_MulticastIP combines the ID fields into one running identifier, using the size constants,
 * and spreads its low 24 bits over the last three octets. The class holds only constants, so one
 * instance can serve any number of calls.
 */
using System;
using System.Text;

namespace ManagerCenter.Confige
{
    /// <summary>
    /// H组IP与ID的相互转换
    /// </summary>
    public class IPIDH
    {
        /// <summary>
        /// These are the accepted values of Get_MulticastIP's Type argument. Any other value falls
        /// to the error branch there.
        /// </summary>
        public const int NET_MULICASTIP = 1;
        public const int UNIT_MULICASTIP = 2;
        public const int INDOOR_MULICASTIP = 3;
        /// <summary>
        /// 63 is the largest value that fits the six low bits of octet 2. 32 is the most rooms that
        /// fit five bits once one is subtracted.
        /// </summary>
        private const int FLOORNUMMAX = 63;
        private const int ROOMNUMMAX = 32;
        /// <summary>
        /// Network identifiers sit at or below this value, and building blocks start after it.
        /// </summary>
        private const int NET_FID_TOTAL = 512;
        /// <summary>
        /// Each building block begins with this many unit identifiers, ahead of its home
        /// identifiers.
        /// </summary>
        private const int UNIT_HOME_FONCTION_OFFSET = 512;
        /// <summary>
        /// Each building block holds 512 + 32*63 = 2528 identifiers: 512 for the unit, plus one for
        /// each floor-and-room pair.
        /// </summary>
        private const int UNIT_OFFSET = UNIT_HOME_FONCTION_OFFSET + ROOMNUMMAX * FLOORNUMMAX;

        public static short BCDToInt(byte bcd)
        {
            // For a byte argument only the two nibbles contribute, so 0x32 gives 3*10+2 = 32.
            return (short)(((byte)(bcd >> 12) & 0x0F) * 1000 + ((byte)(bcd >> 8) & 0x0F) * 100 + ((byte)(bcd >> 4) & 0x0F) * 10 + (short)(bcd & 0x0F));
        }

        /// <summary>
        /// 把数转换成BCD码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static short IntToBCD(short value)
        {
            // Single digits pack to the same value, so 7 gives 0x07, while 20 gives 0x20.
            return (short)((((value / 1000) << 12) & 0xF000) + ((((value % 1000) / 100) << 8) & 0x0F00) + ((((value % 100) / 10) << 4) & 0x00F0) + ((value % 10) & 0x0F));
        }
        /// <summary>
        /// 把ID转换成IP
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Change_IDToIPWithExcetion(byte[] ID)
        {
            // Uses the same layouts as Change_IDToIP, but each invalid field throws
            // ArgumentException carrying the message text. Bad input therefore never yields a zero
            // address from this method.
            int vCaseType;
            int vRoomType = 0;
            int vDevID;
            int vBuildID;
            int vMoveUnit;
            int vRoomID;
            byte[] vIP = new byte[4];
            vIP[0] = 0xa;
            vCaseType = ID[0];
            // The char 'a' compares as 0x61 against the ID byte. Likewise 'b' is 0x62, and '2',
            // '4', '5', '6' are 0x32, 0x34, 0x35, 0x36.
            if (vCaseType == 'a')//大厅门口机
            {

                // Two BCD bytes can read up to 1089, so values above 999 are refused.
                vBuildID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (vBuildID > 999)
                {
                    string sErr = "ID转IP过程中楼栋号出现异常！";
                    throw new ArgumentException(sErr);
                }
                if (vBuildID == 0)
                {
                    vBuildID = 1023;
                    vRoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    vMoveUnit = BCDToInt(ID[5]);
                    // The room spans six bits of octet 2 plus five bits of octet 3, 11 bits in
                    // all, so 2047 is the largest that fits. The unit minus one must fit the top
                    // three bits with codes 0..5.
                    if ((vRoomID > 2047) || (vMoveUnit < 1) || (vMoveUnit > 6))
                    {
                        string sErr = "ID转IP过程中编号出现异常！";
                        throw new ArgumentException(sErr);
                    }
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | ((vRoomID >> 5) & 255));
                    // In C#, 031 is the decimal literal 31, because leading zeros do not make an
                    // octal literal. This therefore masks the low five bits of the room.
                    vIP[3] = (byte)(((vRoomID & 031) | ((vMoveUnit - 1) << 5)));
                }
                else
                {
                    // The value fills the low six bits of octet 2, so it must be 1..FLOORNUMMAX.
                    // Being nonzero also marks the door layout for Change_IPToID.
                    vDevID = BCDToInt(ID[3]);
                    if ((vDevID < 1) || (vDevID > FLOORNUMMAX))
                    {
                        string sErr = "ID转IP过程中单元号出现异常！";
                        throw new ArgumentException(sErr);
                    }
                    vRoomID = BCDToInt(ID[4]);
                    if ((vRoomID < 1) || (vRoomID > ROOMNUMMAX))
                    {
                        string sErr = "ID转IP过程中房号出现异常！";
                        throw new ArgumentException(sErr);
                    }
                    vMoveUnit = BCDToInt(ID[5]);
                    if ((vMoveUnit < 1) || (vMoveUnit > 6))
                    {
                        string sErr = "ID转IP过程中编号出现异常！";
                        throw new ArgumentException(sErr);
                    }
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | vDevID);
                    // Worked example: building 12, floor 5, room 3 and unit 2 give
                    // 10.3.5.((1<<5)|2) = 10.3.5.34.
                    vIP[3] = (byte)(((vMoveUnit - 1) << 5) | (vRoomID - 1));
                }
            }
            else if (vCaseType == 'b')//儿子间
            {
                // For 'b', the unit is ID[5] plus 6, so only ID[5] values of 1 or 2 pass. They
                // take top-bit codes 6 and 7 in octet 3, above the 0..5 used by 'a'.
                vBuildID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (vBuildID > 999)
                {
                    string sErr = "ID转IP过程中楼栋号出现异常！";
                    throw new ArgumentException(sErr);
                }
                if (vBuildID == 0)
                {
                    vBuildID = 1023;
                    vRoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    vMoveUnit = BCDToInt(ID[5]) + 6;
                    // Same 11-bit room limit as the 'a' branch, but the unit window is 7..8.
                    if ((vRoomID > 2047) || (vMoveUnit < 7) || (vMoveUnit > 8))
                    {
                        string sErr = "ID转IP过程中编号出现异常！";
                        throw new ArgumentException(sErr);
                    }
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | ((vRoomID >> 5) & 255));
                    vIP[3] = (byte)(((vRoomID & 031) | ((vMoveUnit - 1) << 5)));
                }
                else
                {
                    vDevID = BCDToInt(ID[3]);
                    if ((vDevID < 1) || (vDevID > FLOORNUMMAX))
                    {
                        string sErr = "ID转IP过程中单元号出现异常！";
                        throw new ArgumentException(sErr);
                    }
                    vRoomID = BCDToInt(ID[4]);
                    if ((vRoomID < 1) || (vRoomID > ROOMNUMMAX))
                    {
                        string sErr = "ID转IP过程中房号出现异常！";
                        throw new ArgumentException(sErr);
                    }
                    vMoveUnit = BCDToInt(ID[5]) + 6;
                    if ((vMoveUnit < 7) || (vMoveUnit > 8))
                    {
                        string sErr = "ID转IP过程中编号出现异常！";
                        throw new ArgumentException(sErr);
                    }
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | vDevID);
                    vIP[3] = (byte)(((vMoveUnit - 1) << 5) | (vRoomID - 1));
                }
            }
            else if ((vCaseType == '2') || (vCaseType == '5') || (vCaseType == '4') || (vCaseType == '6'))
            {
                // The indoor-group codes require a building from 1 to 999, because building 0 in
                // the address selects the central group.
                vBuildID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((vBuildID < 1) || (vBuildID > 999))
                {
                    string sErr = "ID转IP过程中楼栋号出现异常！";
                    throw new ArgumentException(sErr);
                }
                vRoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                // The number minus one is shifted left three, so 32 becomes 31<<3 = 248, which
                // still fits one octet.
                if ((vRoomID < 1) || (vRoomID > ROOMNUMMAX))
                {
                    string sErr = "ID转IP过程中编号出现异常！";
                    throw new ArgumentException(sErr);
                }
                switch (vCaseType)
                {
                    case '2':
                        vRoomType = 0;
                        break;
                    case '5':
                        vRoomType = 1;
                        break;
                    case '4':
                        vRoomType = 2;
                        break;
                    case '6':
                        vRoomType = 3;
                        break;
                }
                vIP[1] = (byte)((vBuildID >> 2) & 255);
                vIP[2] = (byte)((vBuildID & 3) << 6);
                // The low six bits of octet 2 stay zero. Worked example: building 5, number 2 and
                // '5' give octets 1, (5&3)<<6 = 64 and (1<<3)|1 = 9, so the address is 10.1.64.9.
                vIP[3] = (byte)(((vRoomID - 1) << 3) | vRoomType);
            }
            else
            {
                // Every other code lands here. Codes the switch does not list keep type 0.
                vRoomID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((vRoomID < 1) || (vRoomID > ROOMNUMMAX))
                {
                    string sErr = "ID转IP过程中编号出现异常！";
                    throw new ArgumentException(sErr);
                }
                switch (vCaseType)
                {
                    case 0x11:
                        vRoomType = 0; //中心管理机
                        break;
                    case 0x12:
                        vRoomType = 1;//二次确认器或梯口网关
                        break;
                    case 0x13:
                        vRoomType = 2;//小区门口机
                        break;
                    case 0x15:
                        vRoomType = 3;//IPC工作站
                        break;
                    case 0x14:
                        vRoomType = 4;//小区围墙机
                        break;
                    case 0x16:
                        vRoomType = 5;//矩阵
                        break;
                }
                // Octet 1 and the top two bits of octet 2 are zero, which decodes as building 0.
                vIP[1] = 0;
                vIP[2] = (byte)vRoomType;
                vIP[3] = (byte)vRoomID;
            }
            return vIP;
        }
        /// <summary>
        /// Applies the same checks and packing as Change_IDToIPWithExcetion. On failure it shows an
        /// error box and returns BitConverter.GetBytes(0), four zero bytes, so callers detect
        /// errors by that value instead of by catching an exception.
        /// </summary>
        public byte[] Change_IDToIP(byte[] ID)
        {
            int vCaseType;
            int vRoomType = 0;
            int vDevID;
            int vBuildID;
            int vMoveUnit;
            int vRoomID;
            byte[] vIP = new byte[4];
            vIP[0] = 0xa;
            vCaseType = ID[0];
            if (vCaseType == 'a')//大厅门口机
            {

                vBuildID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (vBuildID > 999)
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
                }
                if (vBuildID == 0)
                {
                    vBuildID = 1023;
                    vRoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    vMoveUnit = BCDToInt(ID[5]);
                    // The room must fit 11 bits (at most 2047) and the unit must be 1..6, as in
                    // the throwing version.
                    if ((vRoomID > 2047) || (vMoveUnit < 1) || (vMoveUnit > 6))
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | ((vRoomID >> 5) & 255));
                    vIP[3] = (byte)(((vRoomID & 031) | ((vMoveUnit - 1) << 5)));
                }
                else
                {
                    vDevID = BCDToInt(ID[3]);
                    if ((vDevID < 1) || (vDevID > FLOORNUMMAX))
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vRoomID = BCDToInt(ID[4]);
                    if ((vRoomID < 1) || (vRoomID > ROOMNUMMAX))
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vMoveUnit = BCDToInt(ID[5]);
                    if ((vMoveUnit < 1) || (vMoveUnit > 6))
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | vDevID);
                    vIP[3] = (byte)(((vMoveUnit - 1) << 5) | (vRoomID - 1));
                }
            }
            else if (vCaseType == 'b')//儿子间
            {
                vBuildID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (vBuildID > 999)
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
                }
                if (vBuildID == 0)
                {
                    vBuildID = 1023;
                    vRoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    vMoveUnit = BCDToInt(ID[5]) + 6;
                    // Here the unit window is 7..8, so ID[5] must be 1 or 2.
                    if ((vRoomID > 2047) || (vMoveUnit < 7) || (vMoveUnit > 8))
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | ((vRoomID >> 5) & 255));
                    vIP[3] = (byte)(((vRoomID & 031) | ((vMoveUnit - 1) << 5)));
                }
                else
                {
                    vDevID = BCDToInt(ID[3]);
                    if ((vDevID < 1) || (vDevID > FLOORNUMMAX))
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vRoomID = BCDToInt(ID[4]);
                    if ((vRoomID < 1) || (vRoomID > ROOMNUMMAX))
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vMoveUnit = BCDToInt(ID[5]) + 6;
                    if ((vMoveUnit < 7) || (vMoveUnit > 8))
                    {
                        ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | vDevID);
                    vIP[3] = (byte)(((vMoveUnit - 1) << 5) | (vRoomID - 1));
                }
            }
            else if ((vCaseType == '2') || (vCaseType == '5') || (vCaseType == '4') || (vCaseType == '6'))
            {
                vBuildID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((vBuildID < 1) || (vBuildID > 999))
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
                }
                vRoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                // As with the indoor codes above, the number must be 1..32 to fit beside the three
                // type bits.
                if ((vRoomID < 1) || (vRoomID > ROOMNUMMAX))
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
                }
                switch (vCaseType)
                {
                    case '2':
                        vRoomType = 0;
                        break;
                    case '5':
                        vRoomType = 1;
                        break;
                    case '4':
                        vRoomType = 2;
                        break;
                    case '6':
                        vRoomType = 3;
                        break;
                }
                vIP[1] = (byte)((vBuildID >> 2) & 255);
                vIP[2] = (byte)((vBuildID & 3) << 6);
                vIP[3] = (byte)(((vRoomID - 1) << 3) | vRoomType);
            }
            else
            {
                // Any unlisted code still passes if its number is in range, and it is encoded as
                // type 0.
                vRoomID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((vRoomID < 1) || (vRoomID > ROOMNUMMAX))
                {
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
                }
                switch (vCaseType)
                {
                    case 0x11:
                        vRoomType = 0; //中心管理机
                        break;
                    case 0x12:
                        vRoomType = 1;//二次确认器或梯口网关
                        break;
                    case 0x13:
                        vRoomType = 2;//小区门口机
                        break;
                    case 0x15:
                        vRoomType = 3;//IPC工作站
                        break;
                    case 0x14:
                        vRoomType = 4;//小区围墙机
                        break;
                    case 0x16:
                        vRoomType = 5;//矩阵
                        break;
                }
                vIP[1] = 0;
                vIP[2] = (byte)vRoomType;
                vIP[3] = (byte)vRoomID;
            }
            return vIP;
        }
        /// <summary>
        /// 把IP转换成ID
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        public byte[] Change_IPToID(byte[] IP)
        {
            // Decodes in the same way as Header.Change_IPToID.
            int vDevType;
            short vDevID;
            int vBuildType = 0;
            int vMoveUnit;
            int vFloorID;
            byte[] vID = new byte[6];
            // The caller's array is modified, because octet 0 is overwritten with 10.
            IP[0] = 0xa;
            // Rebuilds the 10-bit building from octet 1 and the top two bits of octet 2. Building
            // 0 means central devices, and 1023 means the building-independent door layout.
            vBuildType = IP[1];
            vBuildType <<= 2;
            vBuildType += (IP[2] & 0xC0) >> 6;
            if (vBuildType == 0)
            {
                vDevID = IP[3];
                // Values above 5 match no case, so ID[0] stays 0.
                switch (IP[2] & 0x3F)
                {
                    case 0:
                        vID[0] = 0x11;
                        break;
                    case 1:
                        vID[0] = 0x12;
                        break;
                    case 2:
                        vID[0] = 0x13;
                        break;
                    case 3:
                        vID[0] = 0x15;
                        break;
                    case 4:
                        vID[0] = 0x14;
                        break;
                    case 5:
                        vID[0] = 0x16;
                        break;
                }
                // Octet 3 = 12 gives ID[1]=0x00 and ID[2]=0x12, which the ID-to-IP methods read
                // back as 0*10+12 = 12.
                short a = (short)(vDevID / 100);
                short b = (short)(vDevID % 100);
                vID[1] = (byte)(IntToBCD(a));
                vID[2] = (byte)(IntToBCD(b));
                vID[3] = 0;
                vID[4] = 0;
                vID[5] = 0;
            }
            else if (vBuildType == 1023)
            {
                vFloorID = IP[2] & 0x3F;
                vFloorID <<= 5;
                vFloorID += IP[3] & 0x1F;
                // The top three bits plus one give a unit of 1..8. Single digits are unchanged by
                // IntToBCD, so the >6 test sees the plain value.
                vDevID = (byte)((IP[3] & 0xE0) >> 5);
                vDevID += 1;
                vID[1] = 0;
                vID[2] = 0;
                vID[3] = (byte)IntToBCD((short)(vFloorID / 100));
                vID[4] = (byte)IntToBCD((short)(vFloorID % 100));
                vID[5] = (byte)IntToBCD(vDevID);
                // Units 7 and 8 come from the 'b' code's +6, so this subtracts 6 and marks the ID
                // as 0x62.
                if (vID[5] > 6)
                {
                    vID[5] -= 6;
                    vID[0] = 0x62;//儿子间门口机
                }
                else
                    vID[0] = 0x61;//大厅门口机
            }
            else
            {
                // Zero low bits in octet 2 mean the indoor group. Otherwise they hold the floor of
                // a door layout.
                vFloorID = IP[2] & 0x3F;
                if (vFloorID == 0)
                {
                    vDevType = IP[3] & 7;
                    // The number is the top five bits plus one (1..32), and the type is the low
                    // three bits. Types 4 to 7 leave ID[0] at 0.
                    vDevID = (short)(((IP[3] & 0xF8) >> 3) + 1);
                    switch (vDevType)
                    {
                        case 0:
                            vID[0] = 0x32;
                            break;
                        case 1:
                            vID[0] = 0x35;
                            break;
                        case 2:
                            vID[0] = 0x34;
                            break;
                        case 3:
                            vID[0] = 0x36;
                            break;
                    }
                    short a;
                    short b;
                    short c;
                    short d;
                    // The building is split into tens and units. Up to 999 the tens part stays
                    // within 99, so each half fits one BCD byte.
                    a = (short)(vBuildType / 10);
                    b = (short)(vBuildType % 10);
                    c = (short)(vDevID / 100);
                    d = (short)(vDevID % 100);
                    vID[1] = (byte)(IntToBCD(a));
                    vID[2] = (byte)(IntToBCD(b));
                    vID[3] = (byte)(IntToBCD(c));
                    vID[4] = (byte)(IntToBCD(d));
                    vID[5] = 0;
                }
                else
                {
                    vMoveUnit = (IP[3] & 0x1F) + 1;
                    vDevID = (byte)(((IP[3] & 0xE0) >> 5) + 1);
                    short a;
                    short b;
                    a = (short)(vBuildType / 10);
                    b = (short)(vBuildType % 10);
                    vID[1] = (byte)(IntToBCD(a));
                    vID[2] = (byte)(IntToBCD(b));
                    vID[3] = (byte)(IntToBCD((short)vFloorID));
                    vID[4] = (byte)(IntToBCD((short)vMoveUnit));
                    vID[5] = (byte)IntToBCD(vDevID);
                    if (vID[5] > 6)
                    {
                        vID[5] -= 6;
                        vID[0] = 0x62;//儿子间门口机
                    }
                    else
                        vID[0] = 0x61;//大厅门口机    
                }
            }
            return vID;
        }
        /// <summary>
        /// 获得组播IP
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Get_MulticastIP(int Type, int Num, byte[] ID)
        {
            // Builds one identifier, dtmp, then emits 0xEE followed by its low 24 bits. ID is read
            // only for the unit and indoor types, so the network type does not touch it.
            int myType;
            int vDevID;
            int vBuildID;
            int vRoomID;
            int dtmp;
            byte[] tmpaddr=new byte[4];

            switch (Type)
            {
                case NET_MULICASTIP:
                    // The network identifier is Num itself, so Num 5 gives 238.0.0.5.
                    myType = Num;
                    dtmp = (int)myType;
                    break;
                case UNIT_MULICASTIP:
                    // This reads the building from ID[1] and ID[2], as the indoor case does.
                    vBuildID = Header.BCDToInt(ID[1]) * 10 + Header.BCDToInt(ID[2]);
                    myType = Num;
                    // The unit identifier is 512 + (building-1)*2528 + Num. Building 2 with Num 1
                    // gives 512+2528+1 = 3041. With Num from 1 to 512, it stays within the first
                    // 512 slots of that building's block.
                    dtmp = (int)(NET_FID_TOTAL + (vBuildID - 1) * UNIT_OFFSET + myType);
                    break;
                case INDOOR_MULICASTIP:
                    vBuildID = Header.BCDToInt(ID[1]) * 10 + Header.BCDToInt(ID[2]);
                    // Building 0 is replaced by 1023, as in the unicast layout. The room from
                    // ID[3]*100+ID[4] is then added with no range check.
                    if (vBuildID == 0)
                    {
                        vBuildID = 1023;
                        vRoomID = Header.BCDToInt(ID[3]) * 100 + Header.BCDToInt(ID[4]);
                        // Room 100 gives 512+512+1022*2528+100 = 2,584,740, which fits within 24
                        // bits.
                        dtmp = (int)(NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET + (vBuildID - 1) * UNIT_OFFSET + vRoomID);
                    }
                    else
                    {
                        // The floor must be 1..63 and the room 1..32, so that (floor-1)*32+room
                        // covers 1..2016. That range fills the block slots after the 512 unit
                        // slots.
                        vDevID = Header.BCDToInt(ID[3]);
                        if ((vDevID < 1) || (vDevID > IPIDH.FLOORNUMMAX))
                        {
                            ManagerCenter.Base.CYMessageBox.Show("户内组播楼层号超出范围！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                            return BitConverter.GetBytes(0);
                        }
                        // Worked example: building 2, floor 3 and room 4 give 1024+2528+64+4 =
                        // 3620.
                        vRoomID = (int)Header.BCDToInt(ID[4]);
                        if ((vRoomID < 1) || (vRoomID > IPIDH.ROOMNUMMAX))
                        {
                            ManagerCenter.Base.CYMessageBox.Show("户内组播房号超出范围！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                            return BitConverter.GetBytes(0);
                        }
                        //计算出终端的标识值
                        dtmp = (int)(NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET + (vBuildID - 1) * UNIT_OFFSET + (vDevID - 1) * IPIDH.ROOMNUMMAX + vRoomID);
                    }
                    break;
                default:
                    // Any Type other than the three constants shows an error and returns four zero
                    // bytes.
                    ManagerCenter.Base.CYMessageBox.Show("ID转IP过程中出现无效ID号！", "提示", ManagerCenter.Base.CYMessageBox.CYButtons.CYOK, ManagerCenter.Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
            }
            // 0xEE is 238. Any bits above 24 in dtmp are dropped, and 3620 = 0x000E24 becomes
            // 238.0.14.36.
            tmpaddr[0] = 0xEE;
            tmpaddr[1] = (byte)((dtmp >> 16) & 255);
            tmpaddr[2] = (byte)((dtmp >> 8) & 255);
            tmpaddr[3] = (byte)(dtmp & 255);
            return tmpaddr;
        }
    }
}
