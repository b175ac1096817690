/*
 * Maps a 6-byte device ID (a type byte, then BCD pairs) to a 4-byte address 10.x.y.z and back,
 * through one flat 24-bit slot number. Slots 0–511 hold network devices, and after them each
 * building takes a block of 892 slots. Change_IDToIP picks a formula by device type and splits the
 * slot number into the last three octets. Change_IPToID rebuilds the slot number from those octets
 * and undoes the same layout. Get_MulticastIP builds a 238.x.y.z group address from its own
 * per-building run of 611 numbers, and BCDToInt and IntToBCD do the digit packing for all three.
 */
using System;
using ManagerCenter.Base;

namespace ManagerCenter.Confige
{
    public class IPIDUMD
    {
        //终端类型
        private const int DEV_TEST = 1;  //模拟终端
        private const int DEV_PC = 17;      //管理机
        private const int DEV_GUARD = 18;      //管理机（警卫）	18
        private const int DEV_PERIMETERGATE = 19;   //	小区门口机
        private const int DEV_CARD = 20;                  //	卡机
        private const int DEV_IPCAMERA = 21;          //	监控摄像机	21
        private const int DEV_GUARDUNIT = 49;        //	住户警卫机	49
        private const int DEV_DOORSTATION = 50;      //	单元口门口机
        private const int DEV_CARDUNIT = 52;       //单元卡机
        private const int DEV_ELEVOTAR = 53;         //单元口梯控卡机
        private const int DEV_INDOORPHONE = 97;     //	住户室内机	97
        private const int DEV_SECONDOORSTATION = 98; //	住户室内分机	98
        //NET网络设备
        private const int NET_DEVICE_TOTAL = 512;
        /// <summary>
        /// Network device types start at 0x11 (17) and each type gets 32 slots, so types 17 to 32
        /// fill the 512 slots below the first building block.
        /// </summary>
        private const int NET_DEVICE_TYPE_START = 0x11;
        private const int NET_DEVICE_COUNT = 32;
        //UNIT住宅设备
        private const int UNIT_DEVICE_TYPE_START = 0x31;
        /// <summary>
        /// Each building block is 892 slots: 100 for public-area devices, then 99 rooms of 8 slots
        /// each (100 + 792 = 892).
        /// </summary>
        private const int UNIT_DEVICE_TOTAL = 892;
        private const int UNIT_OUTDOOR_TOTAL = 100;
        private const int UNIT_ROOM_TOTAL = 99;
        /// <summary>
        /// Each room has 8 slots: indoor phones use slots 0–5 and second indoor stations use slots
        /// 6–7.
        /// </summary>
        private const int UNIT_HOME_IS_COUNT = 8;
        private const int UNIT_DEVICE_COUNT = 10;
        //组播IP 类型
        private const int NET_MULICASTIP = 1;
        private const int UNIT_MULICASTIP = 2;
        public const int INDOOR_MULICASTIP = 3;
        private const int UNIT_FID_TOTAL = 611;
        private const int UNIT_PUBLIC_COUNT = 512;
        private const int FLOORNUMMAX = 63;
        private const int ROOMNUMMAX = 32;

        private const int NET_FID_TOTAL = 512;    //网络
        private const int UNIT_HOME_FONCTION_OFFSET = 512;
        private const int UNIT_OFFSET = 2528;

        /// <summary>
        /// BCDToInt
        /// </summary>
        /// <param name="bcd"></param>
        /// <returns></returns>
        public static short BCDToInt(byte bcd)
        {
            // For a byte input the shifts by 12 and 8 always yield zero, so the result is high
            // nibble × 10 + low nibble; 0x12 gives 12 and 0x99 gives 99.
            return (short)( ((0xF & (bcd >> 12)) * 1000) + ((0xF & (bcd >> 8)) * 100) + ((0xF & (bcd >> 4)) * 10) + (0xF & (bcd >> 0)) );
        }
        /// <summary>
        /// IntToBCD
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static short IntToBCD(short value)
        {
            // Packs each decimal digit into its own nibble, so 1234 becomes 0x1234 and 2 becomes
            // 0x0002; callers split the result into a high byte and a low byte.
            return (short)( ((value / 1000) << 12) & 0xF000 | ((value % 1000 / 100) << 8) & 0x0F00 | ((value % 100 / 10) << 4) & 0xF0 | ((value % 10 >> 0)) & 0x0F );
        }

        //ID转IP
        //ID 6byte IP 4byte
        public byte[] Change_IDToIP(byte[] ID)
        {
            int devType;
            int unitNum, devNum, roomNum, num;
            byte[] resultBuf = new byte[4];

            // The first octet is always 10, and the device's slot number goes into the other
            // three.
            resultBuf[0] = 10;
            devType = ID[0];
            //室内机
            if ((devType == DEV_INDOORPHONE))
            {
                // The building is two BCD bytes read as hundreds and units, so 0x00 0x01 is 1; the
                // room is built the same way from bytes 3 and 4.
                unitNum = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                Console.Write("Room_Num={0} \n", roomNum);
                devNum = BCDToInt(ID[5]) - 1;

                // Example: building 1, room 2 and byte 5 = 1 give 512 + 0 + 100 + 8 + 0 = 620,
                // which is written as 10.0.2.108.
                num = NET_DEVICE_TOTAL + (unitNum - 1) * UNIT_DEVICE_TOTAL + UNIT_OUTDOOR_TOTAL
                    + (roomNum - 1) * UNIT_HOME_IS_COUNT + devNum;

            }
            //二次室内
            else if ((devType == DEV_SECONDOORSTATION))
            {
                unitNum = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                // Byte 5 values 1 and 2 become slots 6 and 7 of the room, after the six
                // indoor-phone slots.
                devNum = BCDToInt(ID[5]) + UNIT_HOME_IS_COUNT - 2 - 1;
                num = NET_DEVICE_TOTAL + (unitNum - 1) * UNIT_DEVICE_TOTAL + UNIT_OUTDOOR_TOTAL
                    + (roomNum - 1) * UNIT_HOME_IS_COUNT + devNum;
            }
            //公共区域
            else if ((devType == DEV_DOORSTATION) || (devType == DEV_ELEVOTAR) || (devType == DEV_CARDUNIT)
                || (ID[0] == DEV_GUARDUNIT))
            {
                unitNum = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                // The device index is 1-based, so index 1 lands on offset 0.
                num = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]) -1;
                // Each public type from 49 to 53 gets a run of 10 slots at the start of the
                // building block; type 50, building 1 and index 1 give 512 + 10 + 0 = 522.
                num = NET_DEVICE_TOTAL + (unitNum - 1) * UNIT_DEVICE_TOTAL + (devType - UNIT_DEVICE_TYPE_START) * UNIT_DEVICE_COUNT
                    + num;
            }
            //非住户卡机
            else if ((devType == DEV_CARD))
            {
                // Rewrites bytes 1–5 of the caller's ID array. Card N goes to room (N + 1) / 2, in
                // slot 1 when N is odd or slot 2 when even, in building 9999, so card 3 becomes
                // room 2 with byte 5 = 1. The slot is then computed as for a second indoor
                // station.
                int CardNum = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                ID[3] = (byte)(IntToBCD((short)((CardNum + 1) / 2)) >> 8);
                ID[4] = (byte)(IntToBCD((short)((CardNum + 1) / 2)) & 0x00FF);
                ID[5] = (byte)((CardNum % 2) == 0 ? 2 : 1);
                // BCDToInt(0x99) is 99, so the building number becomes 99 × 100 + 99 = 9999.
                ID[1] = 0x99;
                ID[2] = 0x99;
                unitNum = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                roomNum = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                devNum = BCDToInt(ID[5]) + UNIT_HOME_IS_COUNT - 2 - 1;
                num = NET_DEVICE_TOTAL + (unitNum - 1) * UNIT_DEVICE_TOTAL + UNIT_OUTDOOR_TOTAL
                    + (roomNum - 1) * UNIT_HOME_IS_COUNT + devNum;
            }
            //网络设备
            else
            {
                devNum = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                // Example: type 18 with index 5 gives (18 − 17) × 32 + 4 = 36, so the address is
                // 10.0.0.36.
                num = (devType - NET_DEVICE_TYPE_START) * NET_DEVICE_COUNT + devNum - 1;
            }


            resultBuf[0] = 10;
            // Only the low 24 bits of the slot number are kept, high byte first.
            resultBuf[1] = (byte)(num >> 16 & 0xFF);
            resultBuf[2] = (byte)(num >> 8 & 0xFF);
            resultBuf[3] = (byte)(num >> 0 & 0xFF);

            return resultBuf;
        }
        //IP转ID
        /// <summary>
        /// 
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        public byte[] Change_IPToID(byte[] IP)
        {
            byte[] resultBuf = new byte[6];
            int index;
            for (index = 0; index < 6; index++)
            {
                resultBuf[index] = 0;
            }
            uint slot, temp2;

            // Octets 2–4 are joined back into the 24-bit slot number; octet 1 is ignored.
            slot = IP[1];
            slot = slot << 16;
            slot = slot & 0xFF0000;

            temp2 = IP[2];
            temp2 = temp2 << 8;
            temp2 = temp2 & 0xFF00;
            uint temp3 = IP[3];
            temp2 += (ushort)temp3;

            slot += temp2;

            ushort unitNum, offset, num, roomNum;
            // Below 512 the slot belongs to a network device: 36 gives type 36 / 32 + 17 = 18 and
            // index 36 % 32 + 1 = 5.
            if (slot < NET_DEVICE_TOTAL)
            {
                num = (ushort)(slot % NET_DEVICE_COUNT + 1);
                resultBuf[0] = (byte)(slot / NET_DEVICE_COUNT + NET_DEVICE_TYPE_START);
                resultBuf[1] = (byte)((IntToBCD((short)num) >> 8) & 0xff);
                resultBuf[2] = (byte)((IntToBCD((short)num)) & 0xff);
                
            }
            else
            {
                // Undoes the building block layout: slot 620 gives building 1 and offset 108
                // inside it.
                unitNum = (ushort)((slot - NET_DEVICE_TOTAL) / UNIT_DEVICE_TOTAL + 1);
                offset = (ushort)((slot - NET_DEVICE_TOTAL) % UNIT_DEVICE_TOTAL);

                resultBuf[1] = (byte)((IntToBCD((short)unitNum) >> 8) & 0xff);
                resultBuf[2] = (byte)((IntToBCD((short)unitNum)) & 0xff);

                if (offset < UNIT_OUTDOOR_TOTAL)
                {
                    // Offsets below 100 are public devices, so offset 10 gives type 50 and index
                    // 1.
                    resultBuf[0] = (byte)(offset / UNIT_DEVICE_COUNT + UNIT_DEVICE_TYPE_START);
                    num = (ushort)(offset % UNIT_DEVICE_COUNT + 1);
                    resultBuf[3] = (byte)((IntToBCD((short)num) >> 8) & 0xff);
                    resultBuf[4] = (byte)((IntToBCD((short)num)) & 0xff);
                }
                else
                {
                    // Offset 108 gives room (108 − 100) / 8 + 1 = 2 and num = 1. Slots 7 and 8
                    // (counting from 1) become a second indoor station with byte 5 of 1 or 2, so a
                    // card-machine address in building 9999 also comes back as type 98.
                    roomNum = (ushort)((offset - UNIT_OUTDOOR_TOTAL) / UNIT_HOME_IS_COUNT + 1);
                    resultBuf[3] = (byte)((IntToBCD((short)roomNum) >> 8) & 0xff);
                    resultBuf[4] = (byte)((IntToBCD((short)roomNum)) & 0xff);
                    num = (ushort)((offset - UNIT_OUTDOOR_TOTAL) % UNIT_HOME_IS_COUNT + 1);

                    //二次分机
                    if (num > (UNIT_HOME_IS_COUNT - 2))
                    {
                        num -= (UNIT_HOME_IS_COUNT - 2);
                        resultBuf[0] = DEV_SECONDOORSTATION;
                    }
                    //住户室内机
                    else
                    {
                        resultBuf[0] = DEV_INDOORPHONE;
                    }
                    // Byte 5 is stored as a plain number; for values 1 to 8 this equals its BCD
                    // form.
                    resultBuf[5] = (byte)num;
                }
            }
            return resultBuf;
        }
        /// <summary>
        /// Get_MulticastIP
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Num"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public byte[] Get_MulticastIP(int Type, int Num, byte[] ID)
        {
            byte[] resultBuf = new byte[4];
            uint unitNum;
            uint num = 0;

            switch (Type)
            {
                //网络公共组播	用户编号1开始 
                case NET_MULICASTIP:
                    //如在同一区内，对于不同的楼栋和单元，公共组播IP可能不变。
                    num = (uint)( Num - 1 );
                    break;
                //单元公共组播
                case UNIT_MULICASTIP:
                    // Here the building takes byte 1 as hundreds and byte 2 as units, as the
                    // other branches do.
                    unitNum = (uint)(BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]));
                    // Each building gets 611 group numbers after the first 512; Num is 1-based.
                    num = UNIT_PUBLIC_COUNT + (unitNum - 1) * UNIT_FID_TOTAL
                            + (uint)(Num - 1);
                    break;
                //单位内广播
                case INDOOR_MULICASTIP:
                    unitNum = (uint)(BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]));
                    uint roomNum = (uint)(BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]) - 1);
                    // The in-home group sits 512 numbers into the building's run: building 1, room
                    // 1 gives 512 + 0 + 512 + 0 = 1024, so 238.0.4.0.
                    num = UNIT_PUBLIC_COUNT + (unitNum - 1) * UNIT_FID_TOTAL
                            + UNIT_HOME_FONCTION_OFFSET + roomNum;
                    break;
            }
            // The first octet is always 238 (0xEE); an unmatched Type leaves num at 0 and gives
            // 238.0.0.0.
            resultBuf[0] = 0xee;           
            resultBuf[1] = (byte)(num >> 16 & 0xFF);
            resultBuf[2] = (byte)(num >> 8 & 0xFF);
            resultBuf[3] = (byte)(num >> 0 & 0xFF);
            return resultBuf;

        }
    }
}
