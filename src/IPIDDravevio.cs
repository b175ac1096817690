/*
 * Converts between a 6-byte BCD device ID and a 4-byte 10.x.x.x device address, and derives
 * 238.x.x.x multicast addresses. ID byte 0 is the device type and later bytes hold BCD digits of
 * unit, floor, room and device number. The address packs a 10-bit unit number into byte 1 and the
 * top two bits of byte 2, then fits floor, room and device into the remaining bits.
 * Change_IDToIPWithException throws on an out-of-range field, Change_IDToIP shows a warning and
 * returns four zero bytes, and Change_IPToID undoes the packing. The methods share only constants
 * and keep no state between calls.
 */
using System;
using System.Text;
using ManagerCenter.Base;

namespace ManagerCenter.Confige
{
    public class IPIDDravevio
    {
        /// <summary>
        /// Selectors for Get_MulticastIP's Type argument; any other value makes it warn and return
        /// four zero bytes.
        /// </summary>
        public const int NET_MULICASTIP = 1;
        public const int UNIT_MULICASTIP = 2;
        public const int INDOOR_MULICASTIP = 3;
        /// <summary>
        /// 单元内楼层数量
        /// </summary>
        private const int FLOORNUMMAX = 63;
        /// <summary>
        /// 单元内每层房号数量
        /// </summary>
        private const int ROOMNUMMAX = 32;
        /// <summary>
        /// 网络服务元素数量
        /// </summary>
        private const int NET_FID_TOTAL = 512;
        /// <summary>
        /// 单元对单元所有呼叫管理中心的业务
        /// </summary>
        private const int UNIT_HOME_FONCTION_OFFSET = 512;
        /// <summary>
        /// 单元内包含的组播数量
        /// </summary>
        private const int UNIT_OFFSET = 2528;

        /// <summary>
        /// BCD码转成整数
        /// </summary>
        /// <param name="bcd"></param>
        /// <returns></returns>
        public Int16 BCDToInt(byte bcd)
        {
            // A byte shifted right by 12 or 8 is always 0, so only its two nibbles count: 0x27
            // gives 2*10+7 = 27. Nibbles above 9 are not rejected, so 0x1A gives 1*10+10 = 20.
            return (System.Int16)((((bcd >> 12) & 0x0f) * 1000) + (((bcd >> 8) & 0x0f) * 100) + (((bcd >> 4) & 0x0f) * 10) + (bcd & 0x0f));
        }
        /// <summary>
        /// 整数变BCD码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Int16 IntToBCD(System.Int16 value)
        {
            // Places four decimal digits in four nibbles, so 1234 becomes 0x1234. Callers cast the
            // result to byte, which keeps only the low two digits. A value must therefore be below
            // 100 to come back unchanged through BCDToInt.
            return (System.Int16)((((value / 1000) << 12) & 0xF000) + (((value % 1000) / 100) << 8 & 0x0F00) + (((value % 100) / 10) << 4 & 0x00F0) + (value % 10 & 0x000F));
        }
        #region Change_IDToIPWithException
        /// <summary>
        /// ID转IP地址(异常)
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Change_IDToIPWithException(byte[] ID)
        {
            int Ctrl_Type;
            int Type_Adder = 0, Floor_Num, Room_Num, Unit_Num, Num;
            byte[] IP = new byte[4];
            // Byte 0 is fixed at 10 for every device address; the branches below fill only bytes 1
            // to 3.
            IP[0] = 0x0A;                       //固定取0x0A
  
            // ID[0] is the device type and chooses the packing. In most branches the unit is read
            // as BCDToInt(ID[1])*10+BCDToInt(ID[2]), the inverse of Change_IPToID writing
            // Unit_Num/10 and Unit_Num%10. For example, 0x12 and 0x03 give 123.
            Ctrl_Type = ID[0];
            switch (Ctrl_Type)
            {
                case (byte)CtrInfoType.Unit_Home:      //GLS100G-IP方式
                    //读取单元内ID
                    Unit_Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    Console.Write("Unit_Num={0} \n", Unit_Num);
                    // The unit has to fit the 10 unit bits. This path allows at most 999, and the
                    // all-ones value 0x3FF (1023) is used for unit 0 below.
                    if (Unit_Num > 999)
                    {
                        throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                    }

                    if (Unit_Num == 0)              //地铁分控器下的室内机
                    {
                        Unit_Num = 0x3FF;
                        int IP_Room_Num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);     //房号                                                                 
                        Type_Adder = (BCDToInt(ID[5]));         //设备号
                        IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                        IP[2] = (byte)(((Unit_Num & 0x03) << 6) | ((IP_Room_Num >> 5) & 0xFF));
                        IP[3] = (byte)(((IP_Room_Num & 0xFF) << 3) | (Type_Adder - 1));
                    }
                    else
                    {
                        Floor_Num = BCDToInt(ID[3]);            //层号
                        Console.Write("Floor_Num={0} \n", Floor_Num);
                        // The floor must be 1 to 63 so it fills only the low 6 bits of byte 2
                        // without reaching the unit bits. Floor 0 is excluded because
                        // Change_IPToID reads floor 0 as a door station.
                        if ((Floor_Num < 1) || (Floor_Num > FLOORNUMMAX))
                        {
                            throw new ArgumentException("ID转IP过程中单元号出现异常！");
                        }
                        Room_Num = BCDToInt(ID[4]);                //房号
                        Console.Write("Room_Num={0} \n", Room_Num);
                        if ((Room_Num < 1) || (Room_Num > ROOMNUMMAX))
                        {
                            throw new ArgumentException("ID转IP过程中房号出现异常！");
                        }
                        Type_Adder = BCDToInt(ID[5]);                 //设备号
                        Console.Write("Num={0} \n", Type_Adder);
                        // Indoor devices are 1 to 4 and are stored as 0 to 3 in the low three bits
                        // of byte 3, which leaves 4 to 7 for Unit_Gate devices.
                        if ((Type_Adder < 1) || (Type_Adder > 4))
                        {
                            throw new ArgumentException("ID转IP过程中编号出现异常！");
                        }
                        // Layout: byte 1 = unit>>2, byte 2 = (unit&3)<<6 | floor, byte 3 =
                        // (room-1)<<3 | (device-1). Example: unit 123, floor 5, room 2, device 1
                        // gives 10.30.197.8.
                        IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                        IP[2] = (byte)(((Unit_Num & 0x03) << 6) | Floor_Num);
                        IP[3] = (byte)(((Room_Num - 1) << 3) | (Type_Adder - 1));
                    }
                    break;
                case (byte)CtrInfoType.Unit_Gate:       //取GLS100MG-IP方式
                    //读取单元内ID
                    Unit_Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    Console.Write("Unit_Num={0} \n", Unit_Num);
                    if (Unit_Num > 999)
                    {
                        throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                    }

                    if (Unit_Num == 0)              //地铁分控器下的室内机
                    {
                        Unit_Num = 0x3FF;
                        int IP_Room_Num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);     //房号                                                                 
                        Type_Adder = (BCDToInt(ID[5]));         //设备号
                        // Gate device numbers are moved into 5 to 8, so after the -1 below they
                        // occupy 4 to 7 and stay apart from indoor devices. Devices 1 and 2 become
                        // 7 and 8; devices 3 and 4 become 5 and 6.
                        if ((Type_Adder > 0) && (Type_Adder < 3))      //对外
                        {
                            Type_Adder += 6;
                        }
                        else
                        {
                            Type_Adder += 2;
                        }
                        IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                        IP[2] = (byte)(((Unit_Num & 0x03) << 6) | ((IP_Room_Num >> 5) & 0xFF));
                        IP[3] = (byte)(((IP_Room_Num & 0xFF) << 3) | (Type_Adder - 1));
                    }
                    else
                    {
                        Floor_Num = BCDToInt(ID[3]);            //层号
                        Console.Write("Floor_Num={0} \n", Floor_Num);
                        if ((Floor_Num < 1) || (Floor_Num > FLOORNUMMAX))
                        {
                            throw new ArgumentException("ID转IP过程中单元号出现异常！");
                        }
                        Room_Num = BCDToInt(ID[4]);                //房号
                        Console.Write("Room_Num={0} \n", Room_Num);
                        if ((Room_Num < 1) || (Room_Num > ROOMNUMMAX))
                        {
                            throw new ArgumentException("ID转IP过程中房号出现异常！");
                        }
                        Type_Adder = BCDToInt(ID[5]);                 //设备号
                        if ((Type_Adder > 0) && (Type_Adder < 3))      //对外
                        {
                            Type_Adder += 6;
                        }
                        else
                        {
                            Type_Adder += 2;
                        }
                        Console.Write("Num={0} \n", Type_Adder);
                        // Only devices 1 to 4 pass, shifted to 5 to 8. Device 0 becomes 2, and
                        // devices 5 and 6 would share 7 and 8 with devices 1 and 2, so all three
                        // are rejected.
                        if ((Type_Adder < 5) || (Type_Adder > 8) || (BCDToInt(ID[5]) > 4))
                        {
                            throw new ArgumentException("ID转IP过程中编号出现异常！");
                        }
                        IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                        IP[2] = (byte)(((Unit_Num & 0x03) << 6) | Floor_Num);
                        IP[3] = (byte)(((Room_Num - 1) << 3) | (Type_Adder - 1));
                    }
                    break;
                case (byte)CtrInfoType.Unit_DoorM1:       //主呼门口机1
                case (byte)CtrInfoType.Unit_DoorS1:       //从机门口机
                case (byte)CtrInfoType.Unit_DoorS2:
                    Unit_Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    Console.Write("Unit_Num={0} \n", Unit_Num);
                    if ((Unit_Num < 1) || (Unit_Num > 999))
                    {
                        throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                    }
                    // Door stations take a station number from ID[3] (hundreds) and ID[4] (rest).
                    // It is limited to 1 to 32 so that number-1 fits in 5 bits.
                    Num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    Console.Write("Num={0} \n", Num);
                    if ((Num < 1) || (Num > ROOMNUMMAX))
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
                    }
                    // The station kind (0, 1 or 2) goes into the top three bits of byte 3. The
                    // floor bits of byte 2 stay 0, and that is how Change_IPToID recognises a door
                    // station. Example: unit 123, Unit_DoorS1, station 3 gives 10.30.192.34.
                    switch (Ctrl_Type)
                    {
                        case (byte)CtrInfoType.Unit_DoorM1: Type_Adder = 0; break;
                        case (byte)CtrInfoType.Unit_DoorS1: Type_Adder = 1; break;
                        case (byte)CtrInfoType.Unit_DoorS2: Type_Adder = 2; break;
                    }
                    IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                    IP[2] = (byte)((Unit_Num & 0x03) << 6);
                    IP[3] = (byte)((Type_Adder << 5) | (Num - 1));
                    break;
                case (byte)CtrInfoType.Fence:           //围墙机对单元
                case (byte)CtrInfoType.OfficeBuild:     //办公
                case (byte)CtrInfoType.GardenPhone:     //花园电话
                case (byte)CtrInfoType.Mall:            //购物中心
                // The default label shares this branch, so every type not listed above, StopCarSet
                // included, is packed here. A type that the inner switch does not match keeps
                // Type_Adder 0 and is encoded the same way as Fence.
                default:
                    Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    Console.Write("Num={0} \n", Num);
                    if ((Num < 1) || (Num > ROOMNUMMAX))
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
                    }
                    switch (Ctrl_Type)
                    {
                        case (byte)CtrInfoType.Fence: Type_Adder = 0; break;
                        case (byte)CtrInfoType.OfficeBuild: Type_Adder = 1; break;
                        case (byte)CtrInfoType.GardenPhone: Type_Adder = 2; break;
                        case (byte)CtrInfoType.Mall: Type_Adder = 3; break;
                        case (byte)CtrInfoType.StopCarSet: Type_Adder = 4; break;
                    }
                    // Bytes 1 and 2 carry no unit bits, so the unit field is 0, which
                    // Change_IPToID decodes as this group. Byte 2 holds the type code 0 to 4.
                    // Example: OfficeBuild number 15 gives 10.0.1.15.
                    IP[1] = 0x00;                       //补0（两字节）
                    IP[2] = (byte)(Type_Adder);
                    IP[3] = (byte)(Num);
                    break;
            }

            return IP;
        }
        #endregion		

        #region 不抛异常
        /// <summary>
        /// ID转IP
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Change_IDToIP(byte[] ID)
        {
            // Uses the same packing and range rules as Change_IDToIPWithException. Each failed
            // check calls CYMessageBox.Show with a warning and returns BitConverter.GetBytes(0),
            // four zero bytes, so callers test the result instead of catching an exception.
            int Ctrl_Type;
            int Type_Adder = 0, Floor_Num, Room_Num, Unit_Num, Num;
            byte[] IP = new byte[4];
            IP[0] = 0x0A;                       //固定取0x0A

            Ctrl_Type = ID[0];
            switch (Ctrl_Type)
            {
                case (byte)CtrInfoType.Unit_Home:      //GLS100G-IP方式
                    //读取单元内ID
                    Unit_Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    Console.Write("Unit_Num={0} \n", Unit_Num);
                    if (Unit_Num > 999)
                    {
                        CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                        // The failure value never has 10 in byte 0, so it cannot be mistaken for a
                        // device address this method builds.
                        return BitConverter.GetBytes(0);
                    }

                    // Unit 0 again maps to 0x3FF, with the room spread over bytes 2 and 3 exactly
                    // as in the throwing version.
                    if (Unit_Num == 0)              //地铁分控器下的室内机
                    {
                        Unit_Num = 0x3FF;
                        int IP_Room_Num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);     //房号                                                                 
                        Type_Adder = (BCDToInt(ID[5]));         //设备号
                        IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                        IP[2] = (byte)(((Unit_Num & 0x03) << 6) | ((IP_Room_Num >> 5) & 0xFF));
                        IP[3] = (byte)(((IP_Room_Num & 0xFF) << 3) | (Type_Adder - 1));
                    }
                    else
                    {
                        Floor_Num = BCDToInt(ID[3]);            //层号
                        Console.Write("Floor_Num={0} \n", Floor_Num);
                        if ((Floor_Num < 1) || (Floor_Num > FLOORNUMMAX))
                        {
                            CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                            return BitConverter.GetBytes(0);
                        }
                        Room_Num = BCDToInt(ID[4]);                //房号
                        Console.Write("Room_Num={0} \n", Room_Num);
                        if ((Room_Num < 1) || (Room_Num > ROOMNUMMAX))
                        {
                            CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                            return BitConverter.GetBytes(0);
                        }
                        Type_Adder = BCDToInt(ID[5]);                 //设备号
                        Console.Write("Num={0} \n", Type_Adder);
                        if ((Type_Adder < 1) || (Type_Adder > 4))
                        {
                            CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                            return BitConverter.GetBytes(0);
                        }
                        IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                        IP[2] = (byte)(((Unit_Num & 0x03) << 6) | Floor_Num);
                        IP[3] = (byte)(((Room_Num - 1) << 3) | (Type_Adder - 1));
                    }
                    break;
                case (byte)CtrInfoType.Unit_Gate:       //取GLS100MG-IP方式
                    //读取单元内ID
                    Unit_Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    Console.Write("Unit_Num={0} \n", Unit_Num);
                    if (Unit_Num > 999)
                    {
                        CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                        return BitConverter.GetBytes(0);
                    }

                    if (Unit_Num == 0)              //地铁分控器下的室内机
                    {
                        Unit_Num = 0x3FF;
                        int IP_Room_Num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);     //房号                                                                 
                        Type_Adder = (BCDToInt(ID[5]));         //设备号
                        // Same shift as the throwing version: devices 1 and 2 become 7 and 8, all
                        // others gain 2, and only 5 to 8 pass the check below.
                        if ((Type_Adder > 0) && (Type_Adder < 3))      //对外
                        {
                            Type_Adder += 6;
                        }
                        else
                        {
                            Type_Adder += 2;
                        }
                        IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                        IP[2] = (byte)(((Unit_Num & 0x03) << 6) | ((IP_Room_Num >> 5) & 0xFF));
                        IP[3] = (byte)(((IP_Room_Num & 0xFF) << 3) | (Type_Adder - 1));
                    }
                    else
                    {
                        Floor_Num = BCDToInt(ID[3]);            //层号
                        Console.Write("Floor_Num={0} \n", Floor_Num);
                        if ((Floor_Num < 1) || (Floor_Num > FLOORNUMMAX))
                        {
                            CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                            return BitConverter.GetBytes(0);
                        }
                        Room_Num = BCDToInt(ID[4]);                //房号
                        Console.Write("Room_Num={0} \n", Room_Num);
                        if ((Room_Num < 1) || (Room_Num > ROOMNUMMAX))
                        {
                            CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                            return BitConverter.GetBytes(0);
                        }
                        Type_Adder = BCDToInt(ID[5]);                 //设备号
                        if ((Type_Adder > 0) && (Type_Adder < 3))      //对外
                        {
                            Type_Adder += 6;
                        }
                        else
                        {
                            Type_Adder += 2;
                        }
                        Console.Write("Num={0} \n", Type_Adder);
                        if ((Type_Adder < 5) || (Type_Adder > 8) || (BCDToInt(ID[5]) > 4))
                        {
                            CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                            return BitConverter.GetBytes(0);
                        }
                        IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                        IP[2] = (byte)(((Unit_Num & 0x03) << 6) | Floor_Num);
                        IP[3] = (byte)(((Room_Num - 1) << 3) | (Type_Adder - 1));
                    }
                    break;
                case (byte)CtrInfoType.Unit_DoorM1:       //主呼门口机1
                case (byte)CtrInfoType.Unit_DoorS1:       //从机门口机
                case (byte)CtrInfoType.Unit_DoorS2:
                    Unit_Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    Console.Write("Unit_Num={0} \n", Unit_Num);
                    if ((Unit_Num < 1) || (Unit_Num > 999))
                    {
                        CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                        return BitConverter.GetBytes(0);
                    }
                    Num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    Console.Write("Num={0} \n", Num);
                    // The station number must lie between 1 and 32, because only 5 bits hold
                    // number-1.
                    if ((Num < 1) || (Num > ROOMNUMMAX))
                    {
                        CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                        return BitConverter.GetBytes(0);
                    }
                    switch (Ctrl_Type)
                    {
                        case (byte)CtrInfoType.Unit_DoorM1: Type_Adder = 0; break;
                        case (byte)CtrInfoType.Unit_DoorS1: Type_Adder = 1; break;
                        case (byte)CtrInfoType.Unit_DoorS2: Type_Adder = 2; break;
                    }
                    IP[1] = (byte)((Unit_Num >> 2) & 0xFF);
                    IP[2] = (byte)((Unit_Num & 0x03) << 6);
                    IP[3] = (byte)((Type_Adder << 5) | (Num - 1));
                    break;
                case (byte)CtrInfoType.Fence:           //围墙机对单元
                case (byte)CtrInfoType.OfficeBuild:     //办公
                case (byte)CtrInfoType.GardenPhone:     //花园电话
                case (byte)CtrInfoType.Mall:            //购物中心
                // Types not named above fall through to this branch too; a type the inner switch
                // does not match encodes as Fence.
                default:
                    Num = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    Console.Write("Num={0} \n", Num);
                    if ((Num < 1) || (Num > ROOMNUMMAX))
                    {
                        CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                        return BitConverter.GetBytes(0);
                    }
                    switch (Ctrl_Type)
                    {
                        case (byte)CtrInfoType.Fence: Type_Adder = 0; break;
                        case (byte)CtrInfoType.OfficeBuild: Type_Adder = 1; break;
                        case (byte)CtrInfoType.GardenPhone: Type_Adder = 2; break;
                        case (byte)CtrInfoType.Mall: Type_Adder = 3; break;
                        case (byte)CtrInfoType.StopCarSet: Type_Adder = 4; break;
                    }
                    IP[1] = 0x00;                       //补0（两字节）
                    IP[2] = (byte)(Type_Adder);
                    IP[3] = (byte)(Num);
                    break;
            }

            return IP;
        }
        #endregion
        //IP地址转ID
        public byte[] Change_IPToID(byte[] IP)
        {
            // Rebuilds the 10-bit unit field from byte 1 and the top two bits of byte 2, then
            // picks a layout. A value of 0 means the type-coded group, 0x3FF means the unit-0
            // indoor case, and any other value is a unit whose floor bits separate door stations
            // from indoor devices.
            int Type_Adder, Floor_Num, Room_Num, Unit_Num;
            byte[] ID = new byte[6];

            // Writes into the caller's array, so the address passed in has its first byte
            // overwritten; bytes 1 to 3 are only read.
            IP[0] = 0x0A;       //固定0x0A        
            Unit_Num = IP[1] << 2;
            Unit_Num += (IP[2] & 0xC0) >> 6;
            System.Int16 Num;
            System.Int16 Num_High, Num_Low;
            if (Unit_Num == 0)                  //设备对呼叫管理中心，本机ID取管理中心ID，其它机号取B4 B5
            {
                Num = IP[3];
                // The low 6 bits of byte 2 hold the type code 0 to 4; any other code leaves ID[0]
                // at 0.
                switch (IP[2] & 0x3F)           //取管理中心码
                {
                    case 0: ID[0] = (byte)CtrInfoType.Fence; break;
                    case 1: ID[0] = (byte)CtrInfoType.OfficeBuild; break;
                    case 2: ID[0] = (byte)CtrInfoType.GardenPhone; break;
                    case 3: ID[0] = (byte)CtrInfoType.Mall; break;
                    case 4: ID[0] = (byte)CtrInfoType.StopCarSet; break;
                }
                // The number is split into hundreds and the remainder, so the encoder's
                // BCDToInt(ID[1])*10+BCDToInt(ID[2]) reads it back. For example, 15 gives 0x00 and
                // 0x15, and 0*10+15 = 15.
                Num_High = (System.Int16)(Num / 100);
                Num_Low = (System.Int16)(Num % 100);
                ID[1] = (byte)IntToBCD(Num_High);
                ID[2] = (byte)IntToBCD(Num_Low);
                ID[3] = 0;
                ID[4] = 0;
                ID[5] = 0;
            }
            else if (Unit_Num == 0x3FF)         //地铁分控器 （Abb已经确定的，没有这种情况）
            {
                Num_Low = (System.Int16)(((IP[2] & 0x3F) << 5) + (((IP[3]) & 0xF8) >> 3));
                Type_Adder = (IP[3] & 0x07) + 1;
                ID[1] = 0;
                ID[2] = 0;
                ID[3] = (byte)IntToBCD((System.Int16)(Num_Low / 100));
                ID[4] = (byte)IntToBCD((System.Int16)(Num_Low % 100));
                ID[5] = (byte)IntToBCD((System.Int16)Type_Adder);
                // Values 7 and 8 came from gate devices 1 and 2 (+6 when encoding), and 5 and 6
                // from gate devices 3 and 4 (+2), so each is shifted back. Values 1 to 4 are
                // indoor devices. The comparisons act on BCD bytes, which equal the plain number
                // below 10.
                if (ID[5] > 6)
                {
                    ID[5] -= 6;
                    ID[0] = (byte)CtrInfoType.Unit_Gate;
                }
                else if ((ID[5] > 4) && (ID[5] <= 6))
                {
                    ID[5] -= 2;
                    ID[0] = (byte)CtrInfoType.Unit_Gate;
                }
                else
                {
                    ID[0] = (byte)CtrInfoType.Unit_Home;
                }
            }
            else
            {
                Floor_Num = (IP[2] & 0x3F);     //取楼层码

                if (Floor_Num == 0)              //取设备对呼叫管理中心码标志 地址为0xxxxxD5D4[D3D2D1D0]
                {
                    // A door station keeps its kind in the top three bits and its number in the
                    // low five bits plus one. Kinds 3 to 7 leave ID[0] at 0.
                    Type_Adder = (IP[3] & 0xE0) >> 5;
                    Num = (System.Int16)((IP[3] & 0x1F) + 1);
                    switch (Type_Adder)
                    {
                        case 0: ID[0] = (byte)CtrInfoType.Unit_DoorM1; break;     //主呼门口机1 GLS100MEM
                        case 1: ID[0] = (byte)CtrInfoType.Unit_DoorS1; break;     //GLM100MEM
                        case 2: ID[0] = (byte)CtrInfoType.Unit_DoorS2; break;     //GLЕM300MEM
                    }
                    // The unit is split as Unit_Num/10 and Unit_Num%10 so the encoder can restore
                    // it. For example, 123 becomes 0x12 and 0x03.
                    Num_High = (System.Int16)(Unit_Num / 10);
                    Num_Low = (System.Int16)(Unit_Num % 10);
                    ID[1] = (byte)IntToBCD(Num_High);
                    ID[2] = (byte)IntToBCD(Num_Low);
                    // The station number is at most 32, so ID[3] is always 0 and ID[4] holds its
                    // BCD form.
                    ID[3] = (byte)IntToBCD((System.Int16)(Num / 100));
                    ID[4] = (byte)IntToBCD((System.Int16)(Num % 100));
                    ID[5] = 0;
                }
                else                //取设备对单元室内机标志 地址为0xxxxxD5D4D3D2D1D0
                {
                    Room_Num = ((IP[3] & 0xF8) >> 3) + 1;
                    Type_Adder = (IP[3] & 0x07) + 1;
                    Num_High = (System.Int16)(Unit_Num / 10);
                    Num_Low = (System.Int16)(Unit_Num % 10);
                    ID[1] = (byte)IntToBCD(Num_High);
                    ID[2] = (byte)IntToBCD(Num_Low);
                    ID[3] = (byte)IntToBCD((System.Int16)Floor_Num);
                    ID[4] = (byte)IntToBCD((System.Int16)Room_Num);
                    ID[5] = (byte)IntToBCD((System.Int16)Type_Adder);
                    // Same gate/indoor split as in the unit-0 case: 7 and 8 lose 6, 5 and 6 lose
                    // 2, and 1 to 4 stay as they are.
                    if (ID[5] > 6)
                    {
                        ID[5] -= 6;
                        ID[0] = (byte)CtrInfoType.Unit_Gate;
                    }
                    else if ((ID[5] > 4) && (ID[5] <= 6))
                    {
                        ID[5] -= 2;
                        ID[0] = (byte)CtrInfoType.Unit_Gate;
                    }
                    else
                    {
                        ID[0] = (byte)CtrInfoType.Unit_Home;
                    }
                }
            }
            return ID;
        }

        #region 根据ID计算IP 组波地址
        //根据ID计算组波地址
        /// <summary>
        /// 根据ID计算组波地址
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Num"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Get_MulticastIP(int Type, int Num, byte[] ID)
        {
            // Computes a group index and places its low 24 bits in bytes 1 to 3 after a fixed
            // 0xEE. Type chooses the formula; Num is used by the first two selectors and ID by the
            // last two.
            int MulticastID, RoomNum, UnitNum, FloorNum;
            byte[] MulticastIP = new byte[4];

            switch (Type)
            {
                case NET_MULICASTIP:            //网络服务组播计算方法
                    // Num is used as the index unchanged, so Num 100 gives 238.0.0.100.
                    MulticastID = Num;        //网络服务码小于504
                    break;
                case UNIT_MULICASTIP:           //取单元服务元素组播IP方法
                    // This selector reads the unit digits from ID[1] and ID[2], as the other paths
                    // do.
                    UnitNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    // After the first 512 network indexes, each unit owns a block of UNIT_OFFSET =
                    // 2528 indexes, which equals 512 + 63*32. Unit 1 with Num 3 gives 512 + 0 + 3
                    // = 515, which is 238.0.2.3.
                    MulticastID = NET_FID_TOTAL + (UnitNum - 1) * UNIT_OFFSET + Num;	//根据单元号读取组播
                    break;
                case INDOOR_MULICASTIP:         //取单元内单元间的6个组播
                    UnitNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                    // Unit 0 maps to unit 1023 and adds the four-digit room directly. Room 40
                    // gives 1024 + 1022*2528 + 40 = 2584680, which is 238.39.112.104.
                    if (UnitNum == 0)                //地铁分控器下室内机
                    {
                        UnitNum = 1023;
                        int Room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                        MulticastID = NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET + (UnitNum - 1) * UNIT_OFFSET + Room;
                    }
                    else
                    {
                        FloorNum = BCDToInt(ID[3]);
                        if ((FloorNum < 1) || (FloorNum > FLOORNUMMAX))
                        {
                            CYMessageBox.Show("户内组播楼层号超出范围！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                            // Failures return four zero bytes, which never start with 0xEE.
                            return BitConverter.GetBytes(0);
                        }
                        RoomNum = BCDToInt(ID[4]);
                        if ((RoomNum < 1) || (RoomNum > ROOMNUMMAX))
                        {
                            CYMessageBox.Show("户内组播房号超出范围！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                            return BitConverter.GetBytes(0);
                        }
                        // Indoor indexes begin 512 into a unit's block (1024 = 512 + 512), with
                        // one slot per room. Unit 2, floor 5, room 2 gives 1024 + 2528 + 4*32 + 2
                        // = 3682, which is 238.0.14.98.
                        MulticastID = NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET + (UnitNum - 1) * UNIT_OFFSET + (FloorNum-1) * ROOMNUMMAX + RoomNum;
                    }
                    break;
                default:
                    CYMessageBox.Show("ID转IP过程中出现无效ID号！", "提示", CYMessageBox.CYButtons.btnOK, CYMessageBox.CYIcon.icoWarning);
                    return BitConverter.GetBytes(0);
            }
            // 0xEE is 238, inside the IPv4 multicast range 224 to 239. Any index bits above the
            // low 24 are dropped by the three byte writes below.
            MulticastIP[0] = 0xEE;	//地址固定为0xEE，即地址=0xEExxxxxxx
            MulticastIP[1] = (byte)((MulticastID >> 16) & 0xFF);
            MulticastIP[2] = (byte)((MulticastID >> 8) & 0xFF);
            MulticastIP[3] = (byte)(MulticastID & 0xFF);

            return MulticastIP;
        }
        #endregion
    }
}
