/*
 * Tests IPIDH and IPIDH_1. Valid IDs must convert to the expected IP, by the checking
 * Change_IDToIPWithExcetion and by the plain converter alike, and convert back to the same ID. IDs
 * with a field out of range must throw ArgumentException. IPIDH_1.IPChangeDeal writes into a
 * caller-supplied four-byte array. It returns 1 when it packs an ID and 0 when it rejects one, and
 * its folded form must also round-trip. Multicast addresses are checked for each group selector.
 */
using System;
using ManagerCenter.Confige;
using Xunit;

namespace ManagerCenter.Confige.Tests
{
    public class IPIDHTests
    {
        /// <summary>
        /// readonly fixes only the reference, so the bytes of Indoor are shared by every test that
        /// passes it.
        /// </summary>
        static readonly byte[] Indoor = { 0x61, 0x12, 0x03, 0x05, 0x02, 0x01 };

        [Fact]
        public void IndoorID_ConvertsTo10_30_197_1_AndBack()
        {
            IPIDH h = new IPIDH();
            Assert.Equal(new byte[] { 10, 30, 197, 1 }, h.Change_IDToIPWithExcetion(Indoor));
            byte[] ip = h.Change_IDToIP(Indoor);
            Assert.Equal(new byte[] { 10, 30, 197, 1 }, ip);
            // The IP returned by the plain converter is passed back unchanged and must yield the
            // original bytes of Indoor.
            Assert.Equal(Indoor, h.Change_IPToID(ip));
        }

        [Theory]
        [InlineData(new byte[] { 0x61, 0x99, 0x99, 0x05, 0x02, 0x01 })] // building 1089
        [InlineData(new byte[] { 0x61, 0x12, 0x03, 0x64, 0x02, 0x01 })] // floor 64
        [InlineData(new byte[] { 0x61, 0x12, 0x03, 0x05, 0x33, 0x01 })] // room 33
        [InlineData(new byte[] { 0x61, 0x12, 0x03, 0x05, 0x02, 0x07 })] // extension 7
        [InlineData(new byte[] { 0x14, 0x00, 0x33, 0x00, 0x00, 0x00 })] // device number 33
        [InlineData(new byte[] { 0x61, 0x00, 0x00, 0x25, 0x01, 0x01 })] // building 0, room 2501
        [InlineData(new byte[] { 0x61, 0x00, 0x00, 0x01, 0x23, 0x07 })] // building 0, extension 7
        [InlineData(new byte[] { 0x35, 0x00, 0x00, 0x00, 0x03, 0x00 })] // public device in building 0
        public void ChangeIDToIPWithExcetion_ThrowsOnFieldOutOfRange(byte[] id)
        {
            // Each case has a single field out of range, named in its comment, so a throw points
            // to that one range check.
            Assert.Throws<ArgumentException>(() => new IPIDH().Change_IDToIPWithExcetion(id));
        }

        [Fact]
        public void GetMulticastIP_NumbersNetworkUnitAndIndoorGroups()
        {
            IPIDH h = new IPIDH();
            // For the network group the number comes through as the last octet in this case: 100
            // gives 238.0.0.100.
            Assert.Equal(new byte[] { 238, 0, 0, 100 }, h.Get_MulticastIP(IPIDH.NET_MULICASTIP, 100, Indoor));
            Assert.Equal(new byte[] { 238, 0, 2, 1 }, h.Get_MulticastIP(IPIDH.UNIT_MULICASTIP, 1, new byte[] { 0x61, 0x00, 0x01, 0x05, 0x02, 0x01 }));
            Assert.Equal(new byte[] { 238, 0, 4, 35 }, h.Get_MulticastIP(IPIDH.INDOOR_MULICASTIP, 0, new byte[] { 0x61, 0x00, 0x01, 0x02, 0x03, 0x01 }));
        }
    }

    public class IPIDH_1Tests
    {
        [Theory]
        [InlineData(new byte[] { 0x61, 0x01, 0x02, 0x05, 0x03, 0x02 }, new byte[] { 10, 3, 5, 34 })]  // indoor phone
        [InlineData(new byte[] { 0x35, 0x01, 0x02, 0x00, 0x03, 0x00 }, new byte[] { 10, 3, 0, 17 })]  // door station '5'
        [InlineData(new byte[] { 0x12, 0x00, 0x12, 0x00, 0x00, 0x00 }, new byte[] { 10, 0, 1, 12 })]  // system device
        public void ChangeIDToIP_PacksEachLayout_AndChangeIPToIDRestoresTheID(byte[] id, byte[] ip)
        {
            IPIDH_1 h = new IPIDH_1();
            // The checking and the plain conversions must give the same IP for each valid layout.
            Assert.Equal(ip, h.Change_IDToIPWithExcetion(id));
            Assert.Equal(ip, h.Change_IDToIP(id));
            Assert.Equal(id, h.Change_IPToID(ip));
        }

        [Theory]
        [InlineData(new byte[] { 0x61, 0x99, 0x99, 0x05, 0x03, 0x02 })] // building 1089
        [InlineData(new byte[] { 0x61, 0x01, 0x02, 0x05, 0x03, 0x07 })] // extension 7
        [InlineData(new byte[] { 0x12, 0x00, 0x33, 0x00, 0x00, 0x00 })] // device number 33
        [InlineData(new byte[] { 0x35, 0x00, 0x00, 0x00, 0x03, 0x00 })] // door station in building 0
        public void ChangeIDToIPWithExcetion_ThrowsOnFieldOutOfRange(byte[] id)
        {
            Assert.Throws<ArgumentException>(() => new IPIDH_1().Change_IDToIPWithExcetion(id));
        }

        [Fact]
        public void IPChangeDeal_FoldsFloorZeroRoom40IntoFloor61_AndChangeIPToIDUnfoldsIt()
        {
            IPIDH_1 h = new IPIDH_1();
            byte[] id = { 0x61, 0x00, 0x01, 0x00, 0x40, 0x01 };
            byte[] ip = new byte[4];
            // IPChangeDeal signals success with 1 and fills the array it is given, rather than
            // returning a new one.
            Assert.Equal(1, h.IPChangeDeal(id, ip));
            // The third octet is 64 | 61, that is 0b1000000 | 0b0111101 = 125, so the room-40
            // marker and floor 61 share one byte.
            Assert.Equal(new byte[] { 10, 0, 64 | 61, 7 }, ip);
            // The plain converter must produce the same folded IP, so folding also takes place
            // through the public path.
            Assert.Equal(ip, h.Change_IDToIP(id));
            Assert.Equal(id, h.Change_IPToID(ip));
        }

        [Theory]
        [InlineData(new byte[] { 0x35, 0x00, 0x01, 0x00, 0x40, 0x01 })] // not an indoor type
        [InlineData(new byte[] { 0x61, 0x00, 0x01, 0x00, 0x00, 0x01 })] // floor and room both 0
        [InlineData(new byte[] { 0x61, 0x00, 0x01, 0x10, 0x40, 0x01 })] // room 40 above floor 9
        [InlineData(new byte[] { 0x62, 0x00, 0x01, 0x00, 0x40, 0x03 })] // extension 9
        public void IPChangeDeal_RejectsInvalidIDs(byte[] id)
        {
            // Only the return value is checked; each case hands in a fresh zeroed output array.
            Assert.Equal(0, new IPIDH_1().IPChangeDeal(id, new byte[4]));
        }

        [Fact]
        public void GetMulticastIP_NumbersUnitAndIndoorGroups()
        {
            Assert.Equal(new byte[] { 238, 0, 2, 1 },
                new IPIDH_1().Get_MulticastIP(IPIDH_1.UNIT_MULICASTIP, 1, new byte[] { 0x61, 0x00, 0x01, 0x05, 0x03, 0x01 }));
            Assert.Equal(new byte[] { 238, 0, 4, 131 },
                new IPIDH_1().Get_MulticastIP(IPIDH_1.INDOOR_MULICASTIP, 0, new byte[] { 0x61, 0x00, 0x01, 0x05, 0x03, 0x01 }));
        }
    }
}
