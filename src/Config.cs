/*
 * Holds process-wide static settings for the management station: the product variant, an
 * address-arithmetic variant, two merge flags, the local IP and the 10-byte packet header.
 * SoftType is the only member that changes PublicHead, so the header matches the variant only when
 * callers set the variant through that property.
 */
using System;

using ManagerCenter.Base;

namespace ManagerCenter.Confige
{
    public class Config
    {
        /// <summary>
        /// Starts as "H", the same variant whose bytes PublicHead is given below, so the variant
        /// and the header agree before SoftType is ever assigned.
        /// </summary>
        private static string _SoftType = "H";
        private static string _IPArithmeticType = "H";
        public static string IPArithmeticType
        {
            get
            {
                return _IPArithmeticType;
            }
            set
            {
                // No check is made here, so any string, including null, is stored as given.
                _IPArithmeticType = value;
            }
        }
        private static bool _MergeBUEanble = false;
        public static bool MergeBUEanble { get { return _MergeBUEanble; } set { _MergeBUEanble = value; } }
        private static bool _ShowMergeBUEanble =false;
        public static bool ShowMergeBUEanble { get { return _ShowMergeBUEanble; } set { _ShowMergeBUEanble = value; } }
        /// <summary>
        /// 软件类型（H、Dravevio、UMT）
        /// </summary>
        public static string SoftType
        {
            get
            {
                return _SoftType;
            }
            set
            {
                // Each known variant assigns a fresh 10-byte array before _SoftType is stored; an
                // unrecognised value throws first, so both the old variant and the old header stay
                // in place.
                switch (value)
                {
                    case "H":
                        PublicHead = new byte[10]{ 0x47,0x56,0x53,0x47,0x56,0x53,0xA5,0xA5,0xA5,0xA5};
                        break;
                    case "Dravevio":
                        PublicHead = new byte[10] { 0x47, 0x56, 0x53, 0x38, 0x30, 0x31, 0xA5, 0xA5, 0xA5, 0xA5};
                        break;
                    case "UMT":
                        PublicHead = new byte[10] { 0x47, 0x56, 0x53, 0xCC, 0xCE, 0xCF, 0xCE, 0xCF, 0xC8, 0x00 };
                        break;
                    default:
                        throw new ArgumentException("SoftType Unknown", "value");
                }
                _SoftType = value;
            }
        }

        /// <summary>
        /// A public static field, so code can overwrite it without going through SoftType, and the
        /// two can then disagree.
        /// </summary>
        public static byte[] PublicHead = new byte[10] { 0x47, 0x56, 0x53, 0x47, 0x56, 0x53, 0xA5, 0xA5, 0xA5, 0xA5 };

        public static string localIp = "10.0.0.1";
    }
}
