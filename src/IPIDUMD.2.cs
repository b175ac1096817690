/*
 * Maps six-byte BCD device IDs to 10.x.y.z addresses whose low 24 bits hold one flat device
 * number, maps them back, and builds 238.x.y.z multicast addresses the same way. Numbers below 512
 * are network devices, in blocks of 32 per type starting at 0x11. Above 512, each building takes
 * 892 numbers: 100 for unit devices in blocks of 10 per type from 0x31, then eight slots for each
 * of 99 rooms, where slots 1..6 are indoor phones and 7..8 secondary door stations. Change_IPToID
 * reverses Change_IDToIP by division and remainder over the same block sizes, and the class keeps
 * no instance state.
 */
using System;

namespace ManagerCenter.Confige
{
    public class IPIDUMD
    {
        //Device type
        private const int DEV_TEST = 0x01;
        private const int DEV_PC = 0x11;
        private const int DEV_GUARD = 0x12;
        private const int DEV_PERIMETERGATE = 0x13;
        private const int DEV_CARD = 0x14;
        private const int DEV_IPCAMERA = 0x15;
        private const int DEV_GUARDUNIT = 0x31;
        private const int DEV_DOORSTATION = 0x32;
        private const int DEV_CARDUNIT = 0x34;
        private const int DEV_ELEVOTAR = 0x35;
        private const int DEV_INDOORPHONE = 0x61;
        private const int DEV_SECONDOORSTATION = 0x62;

        private const int NET_DEVICE_TOTAL = 512;
        private const int NET_DEVICE_TYPE_START = 0x11;
        private const int NET_DEVICE_COUNT = 0x20;
        private const int UNIT_DEVICE_TYPE_START = 0x31;
        /// <summary>
        /// 892 = UNIT_OUTDOOR_TOTAL 100 + UNIT_ROOM_TOTAL 99 * UNIT_HOME_IS_COUNT 8, the count of
        /// numbers one building occupies.
        /// </summary>
        private const int UNIT_DEVICE_TOTAL = 892;
        private const int UNIT_OUTDOOR_TOTAL = 100;
        private const int UNIT_ROOM_TOTAL = 99;
        private const int UNIT_HOME_IS_COUNT = 8;
        private const int UNIT_DEVICE_COUNT=10;
        // Multi cast
        private const int NET_MULICASTIP = 1;
        private const int UNIT_MULICASTIP = 2;
        public const int INDOOR_MULICASTIP = 3;
        /// <summary>
        /// 611 = UNIT_PUBLIC_COUNT 512 + 99: per building, 512 unit multicast groups followed by
        /// one group per room.
        /// </summary>
        private const int UNIT_FID_TOTAL = 611;
        private const int UNIT_PUBLIC_COUNT = 512;
        #region referenc
        // Define Macro
        private const int FLOORNUMMAX = 63;
        private const int ROOMNUMMAX = 32;
        private const int NET_FID_TOTAL = 512;
        private const int UNIT_HOME_FONCTION_OFFSET = 512;
        private const int UNIT_OFFSET = 2528;
        #endregion
        #region BCD
        /// <summary>
        /// BCD码转换为转换成Int
        /// </summary>
        /// <param name="bcd">要转换的BCD码(byte)</param>
        /// <returns>转换成Int</returns>
        public static short BCDToInt(byte bcd)
        {
            // For a byte the shifts by 12 and 8 give zero, so 0x25 becomes 2 * 10 + 5 = 25.
            return (short)((15 & (bcd >> 12)) * 1000 + (15 & (bcd >> 8)) * 100 + (15 & (bcd >> 4)) * 10 + (15 & bcd));
        }
        /// <summary>
        /// Int码转换为转BCD码
        /// </summary>
        /// <param name="value">要转换为的Int 值</param>
        /// <returns>转换为BCD码</returns>
        public static short IntToBCD(short value)
        {
            // Packs four decimal digits into nibbles, 1234 giving 0x1234; callers split the result
            // into a high and a low byte.
            return (short)((((value / 1000) << 12) & 0xF000) + ((((value % 1000) / 100) << 8) & 0x0F00) + ((((value % 100) / 10) << 4) & 0x00F0) + ((value % 10) & 0x000F));
        }
        #endregion
        public byte[] Change_IDToIP(byte[] ID)
        {
            int DeviceType;
            int TempNum, floor, room, num;
            byte[] IP = new byte[4];
            IP[0] = 0x0A;
            DeviceType = ID[0];
            if (DeviceType == DEV_INDOORPHONE)
            {
                floor = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                num = BCDToInt(ID[5]) - 1;
                TempNum = NET_FID_TOTAL + (floor - 1) * UNIT_DEVICE_TOTAL + UNIT_OUTDOOR_TOTAL + (room - 1) * UNIT_HOME_IS_COUNT + num;
            }
            else if (DeviceType == DEV_SECONDOORSTATION)
            {
                floor = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                // Secondary door stations take zero-based slots 6 and 7 of the room's eight, after
                // the six indoor phone slots.
                num = BCDToInt(ID[5]) + 6 - 1;
                TempNum =NET_FID_TOTAL + (floor - 1) * UNIT_DEVICE_TOTAL + UNIT_OUTDOOR_TOTAL + (room - 1) * UNIT_HOME_IS_COUNT + num;
            }
            else if ((DeviceType == DEV_DOORSTATION) || (DeviceType == DEV_ELEVOTAR) || (DeviceType == DEV_CARDUNIT) || (DeviceType == DEV_GUARDUNIT))
            {
                floor = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                num = (BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]) - 1);
                // Unit devices 0x31..0x35 get ten numbers each at the start of the building: type
                // 0x32, building 2, number 3 gives 512 + 892 + 10 + 2 = 1416, so 10.0.5.136.
                TempNum = NET_FID_TOTAL + (floor - 1) * UNIT_DEVICE_TOTAL + (DeviceType - UNIT_DEVICE_TYPE_START) * UNIT_DEVICE_COUNT + num;
            }
            else if (DeviceType == DEV_CARD)
            {
                // A card is re-encoded as a secondary door station in building 9999: card N goes
                // to room (N + 1) / 2, slot 1 for odd N and slot 2 for even N, so cards 3 and 4
                // share room 2. This overwrites ID[1..5] of the caller's array.
                int TempCardNum = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                ID[3] = (byte)(IntToBCD((short)((TempCardNum + 1)/2))>>8);
                ID[4] = (byte)(IntToBCD((short)((TempCardNum + 1) / 2)) & 0xff);
                ID[5] = (TempCardNum % 2 == 0 ? (byte)0x02 : (byte)0x01);
                ID[1] = 0x99;
                ID[2] = 0x99;
                floor = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2]);
                room = BCDToInt(ID[3]) * 100 + BCDToInt(ID[4]);
                num = BCDToInt(ID[5]) + 6 - 1;
                TempNum = NET_FID_TOTAL + (floor - 1) * UNIT_DEVICE_TOTAL + UNIT_OUTDOOR_TOTAL + (room - 1) * UNIT_HOME_IS_COUNT + num;
            }
            else
            {
                num = BCDToInt(ID[1]) * 100 + BCDToInt(ID[2])-1;
                // Any other type is a network device: type 0x12, number 5 gives 1 * 32 + 4 = 36,
                // so 10.0.0.36.
                TempNum = (DeviceType - NET_DEVICE_TYPE_START) * NET_DEVICE_COUNT + num;
            }
            IP[0] = 0x0A;
            IP[1] = (byte)((TempNum >> 16) & 0xFF);
            IP[2] = (byte)((TempNum >> 8) & 0xFF);
            IP[3] = (byte)(TempNum & 0xFF);
            return IP;
        }
        public byte[] Change_IPToID(byte[] IP)
        {
            byte[] ID = new byte[6];
            for (int i = 0; i < 6; i++)
                ID[i] = 0;
            //将byte型转换成为uint型
            uint tempTempNum = IP[1];
            tempTempNum <<= 16;
            tempTempNum &= 0xFF0000;
            ushort temptempNum, babytempTempNum;
            ushort babytemptempNum = IP[2];
            babytemptempNum <<= 8;
            babytemptempNum &= 0xFF00;
            uint temp = 0;
            temp = (ushort)IP[3];
            babytemptempNum += (ushort)temp;
            tempTempNum += babytemptempNum;

            // Below 512: type = number / 32 + 0x11 and device number = remainder + 1, so 36 gives
            // type 0x12, number 5.
            if (tempTempNum < NET_DEVICE_TOTAL)
            {
                babytempTempNum = (ushort)(tempTempNum % 32 + 1);
                ID[0] = (byte)(tempTempNum / 32 + 0x11);
                ID[1] = (byte)(IntToBCD((short)babytempTempNum) >> 8);
                ID[2] = (byte)(IntToBCD((short)babytempTempNum) & 0xFF);
            }
            else
            {
                // Otherwise the 512 network numbers are subtracted; the quotient by 892 is the
                // building minus 1 and the remainder is the position inside it, so 1416 gives
                // building 2, position 12.
                temptempNum = (ushort)((tempTempNum - NET_DEVICE_TOTAL) / UNIT_DEVICE_TOTAL + 1);
                babytempTempNum = (ushort)((tempTempNum - NET_DEVICE_TOTAL) % UNIT_DEVICE_TOTAL);
                ID[1] = (byte)(IntToBCD((short)temptempNum) >> 8);
                ID[2] = (byte)(IntToBCD((short)temptempNum) & 0xFF);
                if (babytempTempNum < UNIT_OUTDOOR_TOTAL)
                {
                    // Positions below 100 are unit devices, ten per type from 0x31: position 12
                    // gives type 0x32, number 3.
                    ID[0] = (byte)(babytempTempNum / UNIT_DEVICE_COUNT + UNIT_DEVICE_TYPE_START);
                    babytemptempNum = (ushort)(babytempTempNum % UNIT_DEVICE_COUNT + 1);
                    ID[3] = (byte)(IntToBCD((short)babytemptempNum)>>8);
                    ID[4] = (byte)(IntToBCD((short)babytemptempNum) & 0xFF);
                }
                else
                {
                    // Room positions use eight slots per room; slots 7 and 8 become a secondary
                    // door station with ID[5] 1 or 2, which is also how a card address comes back,
                    // as type 0x62 in building 9999.
                    ushort babytemptemptempNum = (ushort)((babytempTempNum - UNIT_OUTDOOR_TOTAL) / 8 + 1);
                    ID[3] = (byte)(IntToBCD((short)babytemptemptempNum) >> 8);
                    ID[4] = (byte)(IntToBCD((short)babytemptemptempNum) & 0xFF);
                    babytemptempNum = (ushort)((babytempTempNum - UNIT_OUTDOOR_TOTAL) % 8 + 1);
                    if (babytemptempNum > 6)
                    {
                        babytemptempNum -= 6;
                        ID[0] = DEV_SECONDOORSTATION;
                    }
                    else
                    {
                        ID[0] = DEV_INDOORPHONE;
                    }
                    ID[5] = (byte)babytemptempNum;
                }
            }
            return ID;
        }
        public byte[] Get_MulticastIP(int Type, int Num, byte[] ID)
        {
            byte[] IP = new byte[4];
            uint DeviceType;
            uint MulticastID = 0;
            uint TempNum;
            switch (Type)
            {
                case NET_MULICASTIP:
                    {
                        // Network groups are counted from 0, so Num 1 gives 238.0.0.0.
                        DeviceType = (uint)(Num - 1);
                        MulticastID = DeviceType;
                    }
                    break;

                case UNIT_MULICASTIP:
                    {
                        // The building is a four-digit value from ID[1..2]; building 2 with Num 1
                        // gives 512 + 611 + 0 = 1123, so 238.0.4.99.
                        TempNum = (uint)(BCDToInt(ID[1]) * UNIT_OUTDOOR_TOTAL + BCDToInt(ID[2]));
                        DeviceType = (uint)(Num - 1);
                        MulticastID = NET_FID_TOTAL + (TempNum - 1) * UNIT_FID_TOTAL + DeviceType;
                    }
                    break;

                case INDOOR_MULICASTIP:
                    {
                        TempNum = (uint)(BCDToInt(ID[1]) * UNIT_OUTDOOR_TOTAL + BCDToInt(ID[2]));
                        // Indoor groups follow the 512 unit groups: building 1, room 5 gives 512 +
                        // 0 + 512 + 4 = 1028, so 238.0.4.4.
                        DeviceType = (uint)(BCDToInt(ID[3]) * UNIT_OUTDOOR_TOTAL + BCDToInt(ID[4]) - 1);
                        MulticastID = NET_FID_TOTAL + (TempNum - 1) * UNIT_FID_TOTAL + UNIT_PUBLIC_COUNT + DeviceType;
                    }
                    break;

            }
            // A Type with no case leaves MulticastID at 0, which gives 238.0.0.0.
            IP[0] = 0xEE;
            IP[1] = (byte)((MulticastID >> 16) & 0xFF);
            IP[2] = (byte)((MulticastID >> 8) & 0xFF);
            IP[3] = (byte)(MulticastID & 0xFF);
            return IP;

        }
    }
}
