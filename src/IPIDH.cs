/*
 * Converts between 6-byte device IDs and 10.x.y.z addresses by packing bit fields, and builds
 * 238.x.y.z multicast addresses. A building number of up to 10 bits fills the second octet and the
 * top two bits of the third. The remaining bits hold floor, room and extension for indoor units,
 * or a device code and an index for public and system devices. Building 0 in an ID is stored as
 * 1023 with a wider room field. Change_IDToIPWithExcetion throws on out-of-range fields,
 * Change_IDToIP shows a message box and returns four zero bytes, and Change_IPToID reads the same
 * fields back.
 */
using System;
using System.Text;
using ManagerCenter.Base;

namespace ManagerCenter.Confige
{
    public class IPIDH
    {

        /// <summary>
        /// These are the Type codes Get_MulticastIP accepts; any other value is rejected there.
        /// </summary>
        public const int NET_MULICASTIP = 1;
        public const int UNIT_MULICASTIP = 2;
        public const int INDOOR_MULICASTIP = 3;
        /// <summary>
        /// The floor limit 63 fits the six low bits of the third octet, and room numbers up to 32,
        /// stored minus one, fit five bits of the fourth octet.
        /// </summary>
        private const int FLOORNUMMAX = 63;
        private const int ROOMNUMMAX = 32;

        private const int NET_FID_TOTAL = 512;    //网络
        private const int UNIT_HOME_FONCTION_OFFSET = 512;
        /// <summary>
        /// 2528 is 512 + 63 × 32, so each building's multicast run holds 512 public numbers and
        /// then one number for every floor and room pair.
        /// </summary>
        private const int UNIT_OFFSET = 2528;


        /// <summary>
        /// BCDToInt
        /// </summary>
        /// <param name="bcd"></param>
        /// <returns></returns>
        public static short BCDToInt(byte bcd)
        {
            // For a byte input the shifts by 12 and 8 yield zero, so the result is high nibble ×
            // 10 + low nibble; 0x63 gives 63.
            return (short)((((byte)(bcd >> 12)) * 1000) + (((byte)(bcd >> 8)) * 100) + (((byte)(bcd >> 4)) * 10) + ((byte)(bcd >> 0) & 0xF));
        }
        /// <summary>
        /// IntToBCD
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static short IntToBCD(short value)
        {
            // Packs each decimal digit into its own nibble, so 32 becomes 0x0032; the decoder
            // casts the result to byte, which keeps the two lower digits.
            return (short)(((value / 1000) << 12) & 0xF000 | ((value % 1000 / 100) << 8) & 0x0F00 |
                ((value % 100 / 10) << 4) & 0xF0 | (value % 10 >> 0) & 0x0F);
        }

        //ID转IP
        //ID 6byte IP 4byte
        public byte[] Change_IDToIPWithExcetion(byte[] ID)
        {
            // Uses the same bit layout as Change_IDToIP, but every failed range test throws
            // ArgumentException, so nothing is returned for a bad ID.
            int devType;
            int num;
            byte[] resultBuf = new byte[4];
            // The first octet is always 10.
            resultBuf[0] = 10;
            devType = ID[0];

            int structNum, floorNum, roomNum;


            // Indoor phone. The building is BCD(byte 1) × 10 + BCD(byte 2), so 0x12 0x03 gives
            // 123; values over 999 throw.
            if (devType == 97)
            {//ID机非呼叫机时：用ID机区号区分地址段，区号只有01、00两种形式					
                //计算断位
                structNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", structNum);
                //增加对楼栋号越界的检查,楼栋号的范围在00-人999
                if (structNum > 999)
                {
                    throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                }

                //如果为0号楼栋，则表示此室内机配置为医院分机
                if (structNum == 0)
                {
                    // Building 0 is encoded as 1023, which sets all eight bits of octet 2 and the
                    // top two of octet 3; Change_IPToID uses 1023 to spot this case.
                    structNum = 1023;
                    roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    num = BCDToInt(ID[5]) - 1;
                    if ((roomNum > 2047) || (num < 0) || (num > 5))
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
                    }
                    // The room takes 11 bits, six high bits in octet 3 and five low bits in octet
                    // 4, and byte 5 minus one fills the top three bits of octet 4. Room 101 with
                    // byte 5 = 2 gives 10.255.195.37. So the room must stay below 2048 and byte 5
                    // within 1..6.
                    resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                    resultBuf[2] = (byte)(((structNum & 3) << 6) | ((roomNum >> 5) & 0xFF));
                    resultBuf[3] = (byte)((roomNum & 0x1F) | ((num) << 5));

                }
                else
                {
                    // Each field here is a single BCD byte: floor from byte 3, room from byte 4,
                    // extension from byte 5.
                    floorNum = BCDToInt(ID[3]);
                    Console.Write("Floor_Num={0} \n", floorNum);
                    //增加对楼层越界的检查,楼层的范围在00-人63
                    if ((floorNum < 1) || (floorNum > FLOORNUMMAX))
                    {
                        throw new ArgumentException("ID转IP过程中单元号出现异常！");
                    }

                    roomNum = BCDToInt(ID[4]);
                    Console.Write("Room_Num={0} \n", roomNum);

                    if ((roomNum < 1) || (roomNum > ROOMNUMMAX))
                    {
                        throw new ArgumentException("ID转IP过程中房号出现异常！");
                    }
                    num = BCDToInt(ID[5]);
                    Console.Write("Num={0} \n", num);

                    // Extensions 1–6 belong to indoor phones; codes 7 and 8 in the same 3-bit
                    // field are left for second indoor stations.
                    if ((num < 1) || (num > 6))
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
        
                    }

                    // Example: building 13, floor 3, room 4 and extension 2 give octets 3, (1 <<
                    // 6) | 3 = 67 and (1 << 5) | 3 = 35, so 10.3.67.35.
                    resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                    resultBuf[2] = (byte)(((structNum & 3) << 6) | floorNum);
                    resultBuf[3] = (byte)(((num - 1) << 5) | (roomNum - 1));

                }
            }
            else if (devType == 98)
            {//二次分机
                //计算断位
                structNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", structNum);
                if (structNum > 999)
                {
                    throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                }
                //如果为0号楼栋，则表示此室内机配置为医院分机
                if (structNum == 0)
                {
                    structNum = 1023;
                    roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    // Second indoor station: byte 5 is raised by 6, so 1 and 2 become codes 7 and
                    // 8 and are stored as 6 and 7 in the top three bits of octet 4.
                    num = BCDToInt(ID[5]) + 6;
                    if ((roomNum > 2047) || (num < 7) || (num > 8))
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
                    }
                    resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                    resultBuf[2] = (byte)(((structNum & 3) << 6) | ((roomNum >> 5) & 0xFF));
                    resultBuf[3] = (byte)((roomNum & 0x1F) | ((num - 1) << 5));
                }
                else
                {
                    floorNum = BCDToInt(ID[3]);
                    Console.Write("Floor_Num={0} \n", floorNum);
                    //增加对楼层越界的检查,楼层的范围在00-人63
                    if ((floorNum < 1) || (floorNum > FLOORNUMMAX))
                    {
                        throw new ArgumentException("ID转IP过程中单元号出现异常！");
                    }
                    roomNum = BCDToInt(ID[4]);
                    Console.Write("Room_Num={0} \n", roomNum);
                    if ((roomNum < 1) || (roomNum > ROOMNUMMAX))
                    {
                        throw new ArgumentException("ID转IP过程中房号出现异常！");
                    }
                    // Only byte 5 values 1 and 2 pass the 7–8 test below.
                    num = BCDToInt(ID[5]) + 6;
                    Console.Write("Num={0} \n", num);
                    if ((num < 7) || (num > 8))
                    {
                        throw new ArgumentException("ID转IP过程中编号出现异常！");
                    }
                    resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                    resultBuf[2] = (byte)(((structNum & 3) << 6) | floorNum);
                    resultBuf[3] = (byte)(((num - 1) << 5) | (roomNum - 1));
                }

            }
            else if ((devType == 50) || (devType == 53) || (devType == 52)
                    || (devType == 54))
            {//单元门口机，单元梯控，单元卡机

                // Public devices share the building field but leave the low six bits of octet 3 at
                // zero. That is how Change_IPToID tells them from indoor units, whose floor is at
                // least 1.
                structNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", structNum);
                if ((structNum < 1) || (structNum > 999))
                {
                    throw new ArgumentException("ID转IP过程中楼栋号出现异常！");
                }

                // The device index runs 1–32 and is stored minus one in the top five bits of octet
                // 4.
                roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                Console.Write("Num={0} \n", roomNum);

                if ((roomNum < 1) || (roomNum > ROOMNUMMAX))
                {
                    throw new ArgumentException("ID转IP过程中编号出现异常！");

                }

                floorNum = 0;
                // The device type becomes a 3-bit code in the low bits of octet 4: 50→0, 53→1,
                // 52→2, 54→3.
                switch (devType)
                {
                    case 0x32:
                        floorNum = 0;
                        break;
                    case 0x35:
                        floorNum = 1;
                        break;
                    case 0x34:
                        floorNum = 2;
                        break;
                    case 0x36:
                        floorNum = 3;
                        break;
                }
                resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                resultBuf[2] = (byte)((structNum & 3) << 6);
                // Example: building 5, type 53 and index 2 give 10.1.64.9.
                resultBuf[3] = (byte)(((roomNum - 1) << 3) | (floorNum));
            }
            else
            {//系统设备		
                // System devices sit in building 0 with octet 2 at 0; the index is BCD(byte 1) ×
                // 10 + BCD(byte 2) and goes straight into octet 4.
                roomNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Num={0} \n", roomNum);
                if ((roomNum < 1) || (roomNum > ROOMNUMMAX))
                {
                    throw new ArgumentException("ID转IP过程中编号出现异常！");
                }

                floorNum = 0;
                // Type codes 0x11–0x16 map to 0–5 in octet 3, with 0x14 and 0x15 in swapped order,
                // and any other type keeps 0; type 0x14 with index 7 gives 10.0.4.7.
                switch (devType)
                {
                    case 0x11:
                        floorNum = 0;
                        break;
                    case 0x12:
                        floorNum = 1;
                        break;
                    case 0x13:
                        floorNum = 2;
                        break;
                    case 0x15:
                        floorNum = 3;
                        break;
                    case 0x14:
                        floorNum = 4;
                        break;
                    case 0x16:
                        floorNum = 5;
                        break;
                }
                resultBuf[1] = 0;
                resultBuf[2] = (byte)(floorNum);
                resultBuf[3] = (byte)(roomNum);
            }
            return resultBuf;
        }
        //ID转IP
        //ID 6byte IP 4byte
        public byte[] Change_IDToIP(byte[] ID)
        {
            // Uses the same layout and range tests as Change_IDToIPWithExcetion, except that a
            // failed test shows an error box and returns BitConverter.GetBytes(0), four zero
            // bytes, instead of throwing.
            int devType;
            int devCode = 0;
            int structNum, floorNum, roomNum, num;
            byte[] resultBuf = new byte[4];
            resultBuf[0] = 10;
            devType = ID[0];

            if (devType == 97)
            {//ID机非呼叫机时：用ID机区号区分地址段，区号只有01、00两种形式					
                //计算断位
                structNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", structNum);
                //增加对楼栋号越界的检查,楼栋号的范围在00-人999
                if (structNum > 999)
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示",
                                    CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    // The caller can tell this failure only from the all-zero result, since no
                    // exception is raised.
                    return BitConverter.GetBytes(0);
                }

                //如果为0号楼栋，则表示此室内机配置为医院分机
                if (structNum == 0)
                {
                    structNum = 1023;
                    roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    // Here byte 5 is kept as is and reduced by one during packing, so the octets
                    // match the throwing version.
                    num = BCDToInt(ID[5]);
                    if ((roomNum > 2047) || (num < 1) || (num > 6))
                    {
                        CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                                        CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                    resultBuf[2] = (byte)(((structNum & 3) << 6) | ((roomNum >> 5) & 0xFF));
                    resultBuf[3] = (byte)((roomNum & 0x1F) | ((num - 1) << 5));

                }
                else
                {
                    floorNum = BCDToInt(ID[3]);
                    Console.Write("Floor_Num={0} \n", floorNum);
                    //增加对楼层越界的检查,楼层的范围在00-人63
                    if ((floorNum < 1) || (floorNum > FLOORNUMMAX))
                    {
                        CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示",
                                CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }

                    roomNum = BCDToInt(ID[4]);
                    Console.Write("Room_Num={0} \n", roomNum);

                    if ((roomNum < 1) || (roomNum > ROOMNUMMAX))
                    {
                        CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示",
                                CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    num = BCDToInt(ID[5]);
                    Console.Write("Num={0} \n", num);

                    if ((num < 1) || (num > 6))
                    {
                        CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                                CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }

                    resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                    resultBuf[2] = (byte)(((structNum & 3) << 6) | floorNum);
                    resultBuf[3] = (byte)(((num - 1) << 5) | (roomNum - 1));

                }
            }
            else if (devType == 98)
            {//二次分机
                //计算断位
                structNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", structNum);
                if (structNum > 999)
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示",
                                    CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);
                }
                //如果为0号楼栋，则表示此室内机配置为医院分机
                if (structNum == 0)
                {
                    structNum = 1023;
                    roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                    num = BCDToInt(ID[5]) + 6;
                    if ((roomNum > 2047) || (num < 7) || (num > 8))
                    {
                        CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                                        CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                    resultBuf[2] = (byte)(((structNum & 3) << 6) | ((roomNum >> 5) & 0xFF));
                    resultBuf[3] = (byte)((roomNum & 0x1F) | ((num - 1) << 5));
                }
                else
                {
                    floorNum = BCDToInt(ID[3]);
                    Console.Write("Floor_Num={0} \n", floorNum);
                    //增加对楼层越界的检查,楼层的范围在00-人63
                    if ((floorNum < 1) || (floorNum > FLOORNUMMAX))
                    {
                        CYMessageBox.Show("ID转IP过程中单元号出现异常！", "提示",
                                CYMessageBox.CYButtons.OK,
                                CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    roomNum = BCDToInt(ID[4]);
                    Console.Write("Room_Num={0} \n", roomNum);
                    if ((roomNum < 1) || (roomNum > ROOMNUMMAX))
                    {
                        CYMessageBox.Show("ID转IP过程中房号出现异常！", "提示",
                                CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    num = BCDToInt(ID[5]) + 6;
                    Console.Write("Num={0} \n", num);
                    if ((num < 7) || (num > 8))
                    {
                        CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                                CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                        return BitConverter.GetBytes(0);
                    }
                    resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                    resultBuf[2] = (byte)(((structNum & 3) << 6) | floorNum);
                    resultBuf[3] = (byte)(((num - 1) << 5) | (roomNum - 1));
                }

            }
            else if ((devType == 50) || (devType == 53) || (devType == 52)
                    || (devType == 54))
            {//单元门口机，单元梯控，单元卡机

                structNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Unit_Num={0} \n", structNum);
                if ((structNum < 1) || (structNum > 999))
                {
                    CYMessageBox.Show("ID转IP过程中楼栋号出现异常！", "提示",
                                    CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);
                }

                roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                Console.Write("Num={0} \n", roomNum);

                if ((roomNum < 1) || (roomNum > ROOMNUMMAX))
                {
                    CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                               CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);

                }

                // Types not listed keep devCode at its initial 0, the same code as type 50.
                switch (devType)
                {
                    case 0x32:
                        devCode = 0;
                        break;
                    case 0x35:
                        devCode = 1;
                        break;
                    case 0x34:
                        devCode = 2;
                        break;
                    case 0x36:
                        devCode = 3;
                        break;
                }
                resultBuf[1] = (byte)(structNum >> 2 & 0xFF);
                resultBuf[2] = (byte)((structNum & 3) << 6);
                resultBuf[3] = (byte)(((roomNum - 1) << 3) | (devCode));
            }
            else
            {//系统设备		
                roomNum = BCDToInt(ID[1]) * 10 + BCDToInt(ID[2]);
                Console.Write("Num={0} \n", roomNum);
                if ((roomNum < 1) || (roomNum > ROOMNUMMAX))
                {
                    CYMessageBox.Show("ID转IP过程中编号出现异常！", "提示",
                             CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);
                }

                // Uses the same type-to-code table as the throwing version; unmatched types keep
                // 0.
                switch (devType)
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
                resultBuf[1] = 0;
                resultBuf[2] = (byte)(devCode);
                resultBuf[3] = (byte)(roomNum);
            }
            return resultBuf;
        }
        //IP转ID
        public byte[] Change_IPToID(byte[] IP)
        {
            // Reverses the packing, with the building field choosing the case: 0 for system
            // devices, 1023 for building-0 indoor units, and otherwise public devices or indoor
            // units depending on the low six bits of octet 3.
            int  devNum;
            int  structNum;
            int  num;
            byte[] resultBuf = new byte[6];
            // Writes 10 into the caller's array; the first octet plays no part in decoding.
            IP[0] = 10;


            structNum = IP[1];
            structNum <<= 2;
            structNum += ((IP[2] & 192) >> 6);

            
            if (structNum == 0)
            {//系统设备
                num = IP[3];
                // Inverse of the system-device code table; codes above 5 leave the type byte at 0.
                switch (IP[2] & 0x3F)
                {
                    case 0:
                        resultBuf[0] = 0x11;
                        break;
                    case 1:
                        resultBuf[0] = 0x12;
                        break;
                    case 2:
                        resultBuf[0] = 0x13;
                        break;
                    case 3:
                        resultBuf[0] = 0x15;
                        break;
                    case 4:
                        resultBuf[0] = 0x14;
                        break;
                    case 5:
                        resultBuf[0] = 0x16;
                        break;
                }
                // The index goes out as BCD hundreds and units, so an octet 4 of 7 gives ID bytes
                // 0x00 and 0x07.
                resultBuf[1] = (byte)IntToBCD((short)(num / 100));
                resultBuf[2] = (byte)IntToBCD((short)(num % 100));
                resultBuf[3] = 0;	//2
                resultBuf[4] = 0;	//2
                resultBuf[5] = 0;	//1

            }
            //室内机和二次分机
            else if (structNum == 1023)
            {      
                int roomNum = IP[2] & 0x3F;
                roomNum <<= 5;
                roomNum += (IP[3] & 0x1F);
                num = ((IP[3] & 0xE0) >> 5) + 1;
                resultBuf[1] = 0;	//2
                resultBuf[2] = 0;	//2
                resultBuf[3] = (byte)IntToBCD((short)(roomNum / 100));	//2
                resultBuf[4] = (byte)IntToBCD((short)(roomNum % 100));	//2
                resultBuf[5] = (byte)IntToBCD((short)num);	//1
                // Extensions 7 and 8 come back as type 0x62 with byte 5 of 1 or 2, and 1–6 stay
                // type 0x61; the test works on the BCD byte, which equals the number for 1 to 8.
                if (resultBuf[5] > 6)
                {
                    resultBuf[5] -= 6;
                    resultBuf[0] = 0x62;
                }
                else
                {
                    resultBuf[0] = 0x61;
                }

            }
            else
            {		
                int floorNum = IP[2] & 0x3F;
                if (floorNum == 0)
                {	//公共设备，门口机、梯控、卡机
                    devNum = IP[3] & 0x7;
                    num = ((IP[3] & 0xF8) >> 3) + 1;
                    // Inverse of the public-device code table; codes 4–7 leave the type byte at 0.
                    switch (devNum)
                    {
                        case 0:
                            resultBuf[0] = 0x32;
                            break;
                        case 1:
                            resultBuf[0] = 0x35;
                            break;
                        case 2:
                            resultBuf[0] = 0x34;
                            break;
                        case 3:
                            resultBuf[0] = 0x36;
                            break;
                    }
                    // The building is split into tens and units to match the × 10 used when
                    // packing, so 123 gives 0x12 and 0x03.
                    resultBuf[1] = (byte)IntToBCD((short)(structNum / 10));
                    resultBuf[2] = (byte)IntToBCD((short)(structNum % 10));
                    resultBuf[3] = (byte)IntToBCD((short)(num / 100));
                    resultBuf[4] = (byte)IntToBCD((short)(num % 100));
                    resultBuf[5] = 0;
                }
                //室内机和二次分机
                else
                {
                    num = (IP[3] & 0x1F) + 1;
                    devNum = ((IP[3] & 0xE0) >> 5) + 1;
                    resultBuf[1] = (byte)IntToBCD((short)(structNum / 10));
                    resultBuf[2] = (byte)IntToBCD((short)(structNum % 10));
                    resultBuf[3] = (byte)IntToBCD((short)floorNum);	//2
                    resultBuf[4] = (byte)IntToBCD((short)num);	//2
                    resultBuf[5] = (byte)IntToBCD((short)devNum);	//1
                    if (resultBuf[5] > 6)
                    {
                        resultBuf[5] -= 6;
                        resultBuf[0] = 0x62;
                    }
                    else
                    {
                        resultBuf[0] = 0x61;
                    }
                }
            }
            return resultBuf;
        }
        //获取多播IP

        /// <summary>
        /// Get_MulticastIP
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Num"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Get_MulticastIP(int Type, int Num, byte[] ID)
        {
            // Builds a 238.x.y.z group address from Type: the network case passes Num through, and
            // the unit and in-home cases offset into a 2528-number run per building.
            byte[] resultBuf = new byte[4];
            int unitNum;
            int num;
            switch (Type)
            {
               //网络公共组播	用户编号1开始 
                case NET_MULICASTIP:
                   //如在同一区内，对于不同的楼栋和单元，公共组播IP可能不变。
                    // Num is used as is here, not reduced by one.
                    num = Num;
                    break;
                //单元公共组播
                case UNIT_MULICASTIP:
                    // The building is read from bytes 1 and 2 as BCD(byte 1) × 10 + BCD(byte 2),
                    // through Header.BCDToInt rather than this class's own.
                    unitNum = (Header.BCDToInt(ID[1]) * 10 + Header.BCDToInt(ID[2]));
                    // Unit groups start at 512 in each building's run, so building 1 with Num 1
                    // gives 513.
                    num = NET_FID_TOTAL + (unitNum - 1) * UNIT_OFFSET + Num;
                    break;
               //单位内广播
                case INDOOR_MULICASTIP:
                    unitNum = Header.BCDToInt(ID[1]) * 10 + Header.BCDToInt(ID[2]);
                    // Building 0 is treated as 1023, and the room from bytes 3 and 4 is added
                    // directly without range tests.
                    if (unitNum == 0x0000)
                    {
                        //如果楼栋号为0x00 00时，那么在组播地址计算中将取1023
                        unitNum = 0x3FF;
                        int roomNum = Header.BCDToInt(ID[3]) * 100 + Header.BCDToInt(ID[4]);
                        num = NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET + (unitNum - 1) * UNIT_OFFSET + roomNum;
                    }
                    else
                    {
                        int FloorNum = Header.BCDToInt(ID[3]);//得到楼层
                        //增加对有效楼层的判断，楼层号范围：1~63
                        if ((FloorNum < 1) || (FloorNum > FLOORNUMMAX))
                        {
                            CYMessageBox.Show("户内组播楼层号超出范围！", "提示",
                                    CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                            return BitConverter.GetBytes(0);
                        }
                        int RoomNum = Header.BCDToInt(ID[4]);//得到房间号
                        //增加对有效房间号的判断，房间号范围：1~32
                        if ((RoomNum < 1) || (RoomNum > ROOMNUMMAX))
                        {
                            CYMessageBox.Show("户内组播房号超出范围！", "提示",
                                    CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                            return BitConverter.GetBytes(0);
                        }
                        // Example: building 1, floor 2, room 3 give 1024 + 0 + 32 + 3 = 1059, so
                        // 238.0.4.35.
                        num = (NET_FID_TOTAL + UNIT_HOME_FONCTION_OFFSET + (unitNum - 1) * UNIT_OFFSET
                            + (FloorNum - 1) * ROOMNUMMAX + RoomNum);
                    }
                    break;
                default:
                    // Any other Type shows an error box and returns four zero bytes.
                    CYMessageBox.Show("ID转IP过程中出现无效ID号！", "提示",
                                    CYMessageBox.CYButtons.OK, CYMessageBox.CYIcon.Error);
                    return BitConverter.GetBytes(0);
            }
            // Only the low 24 bits of num are kept, high byte first.
            resultBuf[0] = 0xee;
            resultBuf[1] = (byte)(num >> 16 & 0xFF);
            resultBuf[2] = (byte)(num >> 8 & 0xFF);
            resultBuf[3] = (byte)(num >> 0 & 0xFF);
            return resultBuf;

        }
     }
}
