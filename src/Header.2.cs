/*
 * Converts between a 6-byte BCD device ID and a 4-byte 10.x.x.x address, in both directions.
 * Change_IDToIP reads the type code in ID[0] and takes one of four branches, each packing
 * building, floor, room, unit or device type into the last three octets. Change_IPToID first
 * rebuilds a 10-bit building number from octets 1 and 2, then branches on it and on the low bits
 * of octet 2 to undo that packing. BCDToInt and IntToBCD handle the digit packing on each side.
 * Both conversions are marked obsolete as a warning, not an error, so existing calls still
 * compile.
 */
using System;
using System.Text;

namespace ManagerCenter.Confige
{
    /// <summary>
    /// H组ID与IP的转换
    /// </summary>
    public class Header
    {
        

        /// <summary>  
        /// BCD转换成Int  
        /// </summary>  
        /// <param name="bcd"></param>  
        /// <returns></returns>  
        public static short BCDToInt(byte bcd)
        {
            // For a byte argument the >>12 and >>8 terms are always zero, so only the two nibbles
            // count: 0x25 gives 2*10+5 = 25. Nibbles are not range checked, so 0x1A gives 1*10+10
            // = 20.
            return (short)((((bcd >> 12) & 0x0F) * 1000) + (((bcd >> 8) & 0x0F) * 100) + (((bcd >> 4) & 0x0F) * 10) + (bcd & 0x0F));
        }

        /// <summary>
        /// Packs decimal digits into nibbles, so 1234 becomes 0x1234 and 25 becomes 0x0025. Callers
        /// cast the result to byte, which keeps only the last two digits.
        /// </summary>
        public static short IntToBCD(short value)
        {
            return (short)((((value / 1000) << 12) & 0xF000) + ((((value % 1000) / 100) << 8) & 0x0F00) + ((((value % 100) / 10) << 4) & 0x00F0) + ((value % 10) & 0x0F));
        }


        /// <summary>
        /// On a range failure this shows an error box and returns BitConverter.GetBytes(0), which
        /// is four zero bytes. A failure therefore has the same length as a real address and can
        /// only be told apart by its value 0.0.0.0.
        /// </summary>
        [Obsolete("have expired", false)]
        public static byte[] Change_IDToIP(byte[] ID)
        {
            int vCaseType;
            int vRoomType = 0;
            int vDevID;
            int vBuildID;
            int vMoveUnit;
            int vRoomID;
            byte[] vIP = new byte[4];

            // The first octet is 10 on every successful path.
            vIP[0] = 0xa;

            // ID[0] is the type code. The door branches read up to ID[5], so a shorter array
            // throws IndexOutOfRangeException.
            vCaseType = ID[0];

            // Building 0 selects a layout that does not depend on the building. It is marked by
            // building 1023, and the room is spread over 11 bits.
            if (vCaseType == 0x61)//大厅门口机
            {

                // The building is BCD(ID[1])*10 + BCD(ID[2]), so 0x01 and 0x02 give 12. Two BCD
                // bytes can reach 99*10+99 = 1089, which is why values above 999 are refused.
                vBuildID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (vBuildID > 999)
                {
                    Base.CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
                }
                if (vBuildID == 0)
                {
                    // 1023 sets all ten building bits, so octet 1 becomes 255 and the top two bits
                    // of octet 2 become 11. Change_IPToID tests for exactly this value.
                    vBuildID = 1023;
                    // The room is ID[3]*100 + ID[4]. This branch checks neither the room nor the
                    // unit.
                    vRoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    vMoveUnit = BCDToInt(ID[5]);
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    // Worked example: room 100 and unit 2 give octet 2 = 0xC0 | (100>>5 = 3) = 195
                    // and octet 3 = (100&31 = 4) | (1<<5) = 36, so the address is 10.255.195.36.
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | ((vRoomID >> 5) & 255));
                    vIP[3] = (byte)(((vRoomID & 31) | ((vMoveUnit - 1) << 5)));
                }
                else
                {
                    // ID[3] fills the low six bits of octet 2, so it must be 1..63. Because it is
                    // nonzero, Change_IPToID can tell this layout apart from the indoor group.
                    vDevID = BCDToInt(ID[3]);
                    if ((vDevID < 1) || (vDevID > 63))
                    {
                        Base.CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    // The room minus one takes the low five bits of octet 3 (0..31). The unit
                    // minus one takes the top three bits.
                    vRoomID = BCDToInt(ID[4]);
                    if ((vRoomID < 1) || (vRoomID > 32))
                    {
                        Base.CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vMoveUnit = BCDToInt(ID[5]);
                    if ((vMoveUnit < 1) || (vMoveUnit > 6))
                    {
                        Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    // Worked example: building 12, ID[3] 5, room 3 and unit 2 give 12>>2 = 3 and
                    // (12&3)<<6 = 0. The address is 10.3.5.((1<<5)|2) = 10.3.5.34.
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | vDevID);
                    vIP[3] = (byte)(((vMoveUnit - 1) << 5) | (vRoomID - 1));
                }
            }
            else if (vCaseType == 0x62)//儿子间门口机
            {
                // Code 0x62 mirrors 0x61 except that it adds 6 to ID[5]. Its units therefore use
                // top-bit codes 6 and 7 in octet 3, above the 0..5 used by 0x61.
                vBuildID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if (vBuildID > 999)
                {
                    Base.CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
                }
                if (vBuildID == 0)
                {
                    vBuildID = 1023;
                    vRoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    vMoveUnit = BCDToInt(ID[5]) + 6;
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | ((vRoomID >> 5) & 255));
                    vIP[3] = (byte)(((vRoomID & 31) | ((vMoveUnit - 1) << 5)));
                }
                else
                {
                    vDevID = BCDToInt(ID[3]);
                    if ((vDevID < 1) || (vDevID > 63))
                    {
                        Base.CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vRoomID = BCDToInt(ID[4]);
                    if ((vRoomID < 1) || (vRoomID > 32))
                    {
                        Base.CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    // Only ID[5] values of 1 or 2 pass, becoming 7 or 8.
                    vMoveUnit = BCDToInt(ID[5]) + 6;
                    if ((vMoveUnit < 7) || (vMoveUnit > 8))
                    {
                        Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                        return BitConverter.GetBytes(0);
                    }
                    vIP[1] = (byte)((vBuildID >> 2) & 255);
                    vIP[2] = (byte)(((vBuildID & 3) << 6) | vDevID);
                    vIP[3] = (byte)(((vMoveUnit - 1) << 5) | (vRoomID - 1));
                }
            }
            else if ((vCaseType == 0x32) || (vCaseType == 0x35) || (vCaseType == 0x34) || (vCaseType == 0x36))//室内机/管理机/围墙机/二次门口机
            {
                // The indoor-group codes need a building from 1 to 999, because building 0 would
                // decode as the central group.
                vBuildID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((vBuildID < 1) || (vBuildID > 999))
                {
                    Base.CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
                }
                // The number must be 1..32 so that number minus one fits the five bits above the
                // three type bits. For example, 32 becomes 31<<3 = 248.
                vRoomID = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                if ((vRoomID < 1) || (vRoomID > 32))
                {
                    Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
                    return BitConverter.GetBytes(0);
                }
                // The switch maps the four codes to types 0..3, which occupy the low three bits of
                // octet 3.
                switch (vCaseType)
                {
                    case 0x32:
                        vRoomType = 0;
                        break;
                    case 0x35:
                        vRoomType = 1;
                        break;
                    case 0x34:
                        vRoomType = 2;
                        break;
                    case 0x36:
                        vRoomType = 3;
                        break;
                }
                vIP[1] = (byte)((vBuildID >> 2) & 255);
                // The low six bits of octet 2 stay zero, which is how Change_IPToID recognizes
                // this group. Worked example: building 5, number 2 and code 0x35 give 10.1.64.9.
                vIP[2] = (byte)((vBuildID & 3) << 6);
                vIP[3] = (byte)(((vRoomID - 1) << 3) | vRoomType);
            }
            else
            {
                // Every other code lands here. Codes the switch does not list keep type 0. The
                // number comes from ID[1]*10+ID[2] and must be 1..32.
                vRoomID = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                if ((vRoomID < 1) || (vRoomID > 32))
                {
                    Base.CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", Base.CYMessageBox.CYButtons.CYOK, Base.CYMessageBox.CYIcon.ICON_ERROR);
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
                // Octet 1 and the top two bits of octet 2 are zero, which decodes as building 0.
                vIP[1] = 0;
                vIP[2] = (byte)vRoomType;
                vIP[3] = (byte)vRoomID;
            }
            return vIP;
        }
        /// <summary>
        /// The caller's array is modified, because octet 0 is overwritten with 10 before decoding.
        /// The result is a new 6-byte ID.
        /// </summary>
        [Obsolete("have expired", false)]
        public static byte[] Change_IPToID(byte[] IP)
        {
            int vDevType;
            short vDevID;
            int vBuildType = 0;
            int vMoveUnit;
            int vFloorID;
            byte[] vID = new byte[6];

            IP[0] = 0xa;
            // Rebuilds the 10-bit building as octet 1 shifted left two plus the top two bits of
            // octet 2. For example, 255 and 195 give 1020+3 = 1023.
            vBuildType = IP[1];
            vBuildType <<= 2;
            vBuildType += (IP[2] & 0xC0) >> 6;

            if (vBuildType == 0)
            {
                vDevID = IP[3];
                // The low six bits of octet 2 select the type code. Values above 5 leave ID[0] at
                // 0.
                switch (IP[2] & 0x3F)
                {
                    case 0:
                        vID[0] = 0x11; //中心管理机
                        break;
                    case 1:
                        vID[0] = 0x12; //二次确认器
                        break;
                    case 2:
                        vID[0] = 0x13; //小区门口机
                        break;
                    case 3:
                        vID[0] = 0x15; //IPC工作站
                        break;
                    case 4:
                        vID[0] = 0x14; //小区围墙机
                        break;
                    case 5:
                        vID[0] = 0x16; //矩阵
                        break;
                }
                // The number is split into hundreds and remainder, so octet 3 = 12 gives
                // ID[1]=0x00 and ID[2]=0x12. Change_IDToIP reads that back as 0*10+12 = 12.
                short a = (short)(vDevID / 100);
                short b = (short)(vDevID % 100);
                vID[1] = (byte)(IntToBCD(a));
                vID[2] = (byte)(IntToBCD(b));
                vID[3] = (byte)(0);
                vID[4] = (byte)(0);
                vID[5] = (byte)(0);
            }
            else if (vBuildType == 1023)
            {
                vFloorID = IP[2] & 0x3F;
                vFloorID <<= 5;
                vFloorID += IP[3] & 0x1F;
                // The top three bits plus one give 1..8. The BCD of a single digit equals the
                // digit, so the test below sees the plain value.
                vDevID = (byte)((IP[3] & 0xE0) >> 5);
                vDevID += 1;
                vID[1] = (byte)(0);
                vID[2] = (byte)(0);
                vID[3] = (byte)IntToBCD((short)(vFloorID / 100));
                vID[4] = (byte)IntToBCD((short)(vFloorID % 100));
                vID[5] = (byte)IntToBCD(vDevID);
                // Values 7 and 8 come from the +6 added for 0x62, so subtracting 6 restores an
                // ID[5] of 1 or 2.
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
                vFloorID = IP[2] & 0x3F;
                // Zero low bits in octet 2 come only from the indoor-group layout. A nonzero value
                // is the ID[3] of a door layout.
                if (vFloorID == 0)
                {
                    vDevType = IP[3] & 7;
                    // The type is in the low three bits and the number in the top five bits plus
                    // one (1..32). Types 4 to 7 leave ID[0] at 0.
                    vDevID = (short)(((IP[3] & 0xF8) >> 3) + 1);
                    switch (vDevType)
                    {
                        case 0:
                            vID[0] = 0x32;//室内机
                            break;
                        case 1:
                            vID[0] = 0x35;//管理机
                            break;
                        case 2:
                            vID[0] = 0x34; //围墙机
                            break;
                        case 3:
                            vID[0] = 0x36; //二次门口机
                            break;
                    }
                    short a;
                    short b;
                    short c;
                    short d;
                    a = (short)(vBuildType / 10);
                    b = (short)(vBuildType % 10);
                    c = (short)(vDevID / 100);
                    d = (short)(vDevID % 100);
                    vID[1] = (byte)(IntToBCD(a));
                    vID[2] = (byte)(IntToBCD(b));
                    vID[3] = (byte)(IntToBCD(c));
                    vID[4] = (byte)(IntToBCD(d));
                    vID[5] = (byte)(0);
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
                    vID[5] = (byte)IntToBCD((short)vDevID);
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
    }
}
