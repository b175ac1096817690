/*
 * Converts between a six-byte BCD device identity and a four-byte 10.x.x.x network address, with
 * the two BCD helpers that both conversions use. Change_IDToIP chooses a bit layout from the first
 * ID byte, decodes and range-checks the BCD fields, and packs them into the last three address
 * bytes. Change_IPToID rebuilds the 10-bit value held in IP[1] and the top two bits of IP[2]. From
 * that value and the low six bits of IP[2], it chooses the same layout in reverse. The class holds
 * no fields.
 */
using System;
using System.Text;
using ManagerCenter.Base;
namespace ManagerCenter.Confige
{
    public class Header
    {
        /// <summary>
        /// BCD码转成整数
        /// </summary>
        /// <param name="bcd"></param>
        /// <returns></returns>
        public static short BCDToInt(byte bcd)
        {
            // Only the two nibbles of the byte count, because a byte shifted right by 12 or 8 is
            // always 0; for example, 0x25 gives 2*10 + 5 = 25.
            short v = (short)((((bcd >> 12) & 15) * 1000)  //高字节
                     + (((bcd >> 8) & 15) * 100)
                     + (((bcd >> 4) & 15) * 10)
                     + (((bcd) & 15)));       //低字节
            return v;
        }
        /// <summary>
        /// 整数转成BCD
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static short IntToBCD(short value)
        {
            // Each decimal digit goes into its own nibble, so 123 becomes 0x0123; callers cast the
            // result to byte, which keeps only the tens and ones digits, here 0x23.
            short v = (short)((((value / 1000 << 12)) & 0xf000)       //高字节
                  + (((value % 1000 / 100) << 8) & 0x0f00)
                  + (((value % 100 / 10) << 4) & 0x00f0)
                  + ((value % 10) & 0x000f));                 //低字节 
            return v;
        }
        /// <summary>
        /// 旧版本 ID转IP
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [Obsolete("have expired", false)]
        public static byte[] Change_IDToIP(byte[] ID)
        {
            int HeaderFirst;
            int roomtype = 0;
            int i;
            int Unit_Num, Floor_Num, Room_Num, Num;
            byte[] IP = new byte[4];
            // On success the first byte is always 10, and ID[0] selects which layout fills
            // IP[1..3]; the six-byte paths read ID[0..5].
            IP[0] = 10;
            HeaderFirst = ID[0];
            if (HeaderFirst == 0x61)
            {
                // ID[1] is scaled by ten and ID[2] is added, so 0x12 and 0x03 give 123; capping at
                // 999 keeps 1023 free as the no-unit marker below.
                Unit_Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", Unit_Num);
                if (Unit_Num > 999)
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);
                }
                //增加点位不标明楼栋和单元，根据房间号调用进行初始化
                if (Unit_Num == 0)
                {
                    // 1023 sets all ten unit bits, so IP[1] becomes 255 and the top bits of IP[2]
                    // become 11; Change_IPToID tests for this marker as 0x3ff.
                    Unit_Num = 1023;
                    // Example: ID 61 00 00 01 23 02 gives i = 123 and Num = 2, so IP[2] = 0xC0 |
                    // (123 >> 5 = 3) = 195 and IP[3] = (123 & 0x1f = 27) | (1 << 5) = 59, giving
                    // 10.255.195.59. The fields stay apart only while i < 2048 and Num is 1..8.
                    i = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);          //0-599
                    Num = BCDToInt(ID[5]);                     //1-2    0,3,4,5
                    IP[1] = (byte)((Unit_Num >> 2) & 0xff); //楼栋号/单元号的 高8位
                    IP[2] = (byte)((((Unit_Num & 0x03) << 6) & 0xff) | (((i >> 5) & 0xff) & 0x01ff));        //0xa0
                    IP[3] = (byte)((i & 0x1f) | (((Num - 1) << 5) & 0xff));       //0xf1
                }
                else  //按一般方式进行转换,将编号的16*13的排列转换单片机的20*13排列
                {
                    Floor_Num = BCDToInt(ID[3]);
                    Console.Write("Floor_Num={0} \n", Floor_Num);
                    // The floor is stored as-is in the low six bits of IP[2], so it must fit in
                    // 1..63.
                    if (Floor_Num < 1 || Floor_Num>(64 - 1))  //单片机的数组为64，去掉为0的楼层，故实际最大为63楼
                    {
                        CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    Room_Num = BCDToInt(ID[4]);
                    Console.Write("Room_Num={0} \n", Room_Num);
                    // The room is stored as Room_Num - 1 in the low five bits of IP[3].
                    if (Room_Num < 1 || Room_Num > (32))
                    {
                        CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    Num = BCDToInt(ID[5]);
                    Console.Write("Num={0} \n", Num);
                    // Num is stored as Num - 1 in the top three bits of IP[3]; values 7 and 8
                    // belong to header 0x62.
                    if (Num < 1 || Num > 6)
                    {
                        CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    // Example: unit 123, floor 5, room 2, Num 1 gives IP[1] = 123 >> 2 = 30, IP[2]
                    // = (3 << 6) | 5 = 197 and IP[3] = 0 | 1 = 1, that is 10.30.197.1.
                    IP[1] = (byte)((Unit_Num >> 2) & 0xff); //0-999/4=249   //11 1110 1001
                    IP[2] = (byte)((((Unit_Num & 0x03) << 6) & 0xff) | Floor_Num);//0xf1 //实际64楼用6位（0-63）
                    IP[3] = (byte)(((Num - 1) << 5) | (Room_Num - 1));      //0xaa //实际32房 5位，编号实际最大为8
                }
            }
            else if (HeaderFirst == 0x62) //加密类型
            {
                // This branch uses the same two layouts as 0x61, but Num is raised by six, so the
                // three-bit field holds 6 or 7 and the reverse conversion can tell the headers
                // apart.
                Unit_Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", Unit_Num);
                if (Unit_Num > 999)
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);
                }
                //加密类型增加点不带楼栋和单元信息
                if (Unit_Num == 0)
                {
                    Unit_Num = 1023;
                    i = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);      //加密增加点位为7-8
                    Num = BCDToInt(ID[5]) + 6;
                    IP[1] = (byte)((Unit_Num >> 2) & 0xff); //楼栋号/单元号的 高8位
                    IP[2] = (byte)((((Unit_Num & 0x03) << 6) & 0xff) | ((i >> 5) & 0xff));        //0xa0
                    IP[3] = (byte)((i & 0x1f) | ((Num - 1) << 5));                                //0xf1
                }
                else  //按一般方式进行转换
                {
                    Floor_Num = BCDToInt(ID[3]);
                    Console.Write("Floor_Num={0} \n", Floor_Num);
                    if (Floor_Num < 1 || Floor_Num > (64 - 1))  //单片机的数组为64，去掉为0的楼层，故实际最大为63楼
                    {
                        CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    Room_Num = BCDToInt(ID[4]);
                    Console.Write("Room_Num={0} \n", Room_Num);
                    if (Room_Num < 1 || Room_Num > (32))
                    {
                        CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    Num = BCDToInt(ID[5]) + 6;
                    Console.Write("Num={0} \n", Num);
                    // Only an ID[5] of 1 or 2 passes this check.
                    if (Num < 7 || Num > (8))
                    {
                        CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    IP[1] = (byte)((Unit_Num >> 2) & 0xff); //0-999/4=249   //11 1110 1001
                    IP[2] = (byte)((((Unit_Num & 0x03) << 6) & 0xff) | Floor_Num);//0xf1 //实际64楼用6位（0-63）
                    IP[3] = (byte)(((Num - 1) << 5) | (Room_Num - 1));      //0xaa //实际32房 5位，编号实际最大为8
                }
            }
            else if (HeaderFirst == 0x32 || HeaderFirst == 0x34 || HeaderFirst == 0x35 || HeaderFirst == 0x36)  //2,4,5,6 专用区域增加点
            {
                Unit_Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);  // 1～999
                Console.Write("Unit_Num={0} \n", Unit_Num);
                if ((Unit_Num < 1) || (Unit_Num > 999))
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);
                }
                // Num must be 1..32 so that Num - 1 fits the five bits above the three-bit type
                // code in IP[3]; 32 gives 31 << 3 = 248.
                Num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]); //1-32
                Console.Write("Num={0} \n", Num);
                if (Num < 1 || Num > 32)
                {
                    CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);
                }
                switch (HeaderFirst)
                {
                    case 0x32:  //多短按 
                        roomtype = 0;
                        break;
                    case 0x35:  //紧急呼救
                        roomtype = 1;
                        break;
                    case 0x34:  //双卡呼叫
                        roomtype = 2;
                        break;
                    case 0x36:  //呼叫户户通也加上会议中心
                        roomtype = 3;
                        break;
                }
                IP[1] = (byte)((Unit_Num >> 2) & 0xff);          //0-999/4=249   //11 1110 1001
                // The low six bits of IP[2] stay 0, and Change_IPToID relies on that zero to
                // recognize this layout.
                IP[2] = (byte)(((Unit_Num & 0x3) << 6));         //0xf1   3
                // Example: header 0x35, unit 123 and ID[3..4] = 00 07 give 10.30.192.(6 << 3 | 1)
                // = 10.30.192.49.
                IP[3] = (byte)((Num - 1) << 3 | (roomtype));     //0xaa   8
            }
            else   //其他增加点只有编号，高8位为0
            {
                // In this layout ID[1..2] carry only the device number, which goes straight into
                // IP[3].
                Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Num={0} \n", Num);
                if (Num < 1 || Num > 32)
                {
                    CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);
                }
                // A header not listed here keeps roomtype 0, the same code as 0x11.
                switch (HeaderFirst)
                {
                    case 0x11:  //门口机  上
                        roomtype = 0;
                        break;
                    case 0x12:  //门口机 下
                        roomtype = 1;
                        break;
                    case 0x13:  //门口机 左
                        roomtype = 2;
                        break;
                    case 0x15:  //门口机 右
                        roomtype = 3;
                        break;

                    case 0x14:  //围墙机
                        roomtype = 4;
                        break;

                    case 0x16:  //管理机，扩展
                        roomtype = 5;
                        break;
                }
                // IP[1] = 0 and a zero top in IP[2] form the Unit_Num == 0 case of Change_IPToID;
                // for example, header 0x14 with 00 07 gives 10.0.4.7.
                IP[1] = 0;
                IP[2] = (byte)(roomtype);
                IP[3] = (byte)Num;       //实际编号是高3位
            }
            return IP;
        }
        /// <summary>
        /// 旧版本IPI转ID
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        [Obsolete("have expired", false)]
        public static byte[] Change_IPToID(byte[] IP)
        {
            int roomtype;
            short Room_Num;
            short num;
            int Unit_Num = 0;
            int i, m;
            // The new array starts zeroed, so any type code that no switch below matches leaves
            // ID[0] as 0.
            byte[] ID = new byte[6];
            // This writes into the caller's array, so its first byte is 10 after the call.
            IP[0] = 0x0a;
            // Unit_Num rebuilds the 10-bit unit value, with IP[1] as bits 9..2 and the top two bits
            // of IP[2] as bits 1..0; for example, 30 and 197 give 120 + 3 = 123.
            Unit_Num = IP[1];
            Unit_Num = Unit_Num << 2;
            Unit_Num += (IP[2] & 0xc0) >> 6;

            if (Unit_Num == 0)
            {
                roomtype = (IP[2] & 0x3f);
                switch (roomtype)
                {
                    case 0:
                        ID[0] = 0x11;  //门口机  上
                        break;
                    case 1:
                        ID[0] = 0x12;  //门口机 下
                        break;
                    case 2:
                        ID[0] = 0x13;  //门口机 左
                        break;
                    case 3:
                        ID[0] = 0x15;  //门口机 右
                        break;

                    case 4:
                        ID[0] = 0x14; //围墙机
                        break;
                    case 5:
                        ID[0] = 0x16;  //管理机，扩展
                        break;

                }
                num = (short)(IP[3] % 100);

                ID[1] = (byte)(IntToBCD((short)(IP[3] / 100)));
                ID[2] = (byte)(IntToBCD(num));

                ID[3] = 0;
                ID[4] = 0;
                ID[5] = 0;
            }
            else if (Unit_Num == 0x3ff)  //楼栋或小区，增加点直接定位楼栋和小区
            {
                // i joins the low six bits of IP[2] with the low five bits of IP[3], reversing the
                // forward split.
                i = (IP[2] & 0x3f);
                i = i << 5;
                i += (IP[3] & 0x1f);
                num = (short)((IP[3] & 0xe0) >> 5);
                num += 1;
                ID[1] = 0;
                ID[2] = 0;

                ID[3] = (byte)(IntToBCD((short)(i / 100)));
                ID[4] = (byte)(IntToBCD((short)(i % 100)));
                ID[5] = (byte)(IntToBCD(num));
                if (ID[5] > 6)
                {
                    ID[5] = (byte)(ID[5] - 6);
                    ID[0] = 0x62;
                }
                else
                {
                    ID[0] = 0x61;
                }
            }
            else
            {
                roomtype = IP[2] & 0x3f;
                if (roomtype == 0)//不是门口机也不是小区 就是那个专用区域的增加点
                {
                    // The low three bits give the type code, and codes 4..7 leave ID[0] as 0.
                    m = IP[3] & 0x07;
                    num = (short)(((IP[3] & 0xf8) >> 3) + 1);
                    switch (m)
                    {
                        case 0:  //多短按
                            ID[0] = 0x32;
                            break;
                        case 1:  //紧急呼叫
                            ID[0] = 0x35;
                            break;
                        case 2: //双卡呼叫
                            ID[0] = 0x34;
                            break;
                        case 3: //户户通也加上会议中心
                            ID[0] = 0x36;
                            break;
                    }
                    // Unit_Num is split into its tens and last digit, for example 123 into 0x12 and
                    // 0x03; this matches the forward ID[1]*10 + ID[2] only when ID[2] was 0..9.
                    ID[1] = (byte)IntToBCD((short)(Unit_Num / 10));
                    ID[2] = (byte)IntToBCD((short)(Unit_Num % 10));
                    ID[3] = (byte)IntToBCD((short)(num / 100));
                    ID[4] = (byte)IntToBCD((short)(num % 100));
                    ID[5] = 0;
                }
                else//其他增加点
                {
                    Room_Num = (short)((IP[3] & 0x1f) + 1);
                    num = (short)(((IP[3] & 0xe0) >> 5) + 1);
                    ID[1] = (byte)IntToBCD((short)(Unit_Num / 10));
                    ID[2] = (byte)IntToBCD((short)(Unit_Num % 10));
                    ID[3] = (byte)IntToBCD((short)roomtype);
                    ID[4] = (byte)IntToBCD(Room_Num);
                    ID[5] = (byte)IntToBCD(num);
                    // This uses the same above-six split between 0x61 and 0x62 as the no-unit
                    // branch.
                    if (ID[5] > 6)
                    {
                        ID[5] = (byte)(ID[5] - 6);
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
    }
}
