/*
 * Tests three converters: IPIDDravevio, IPIDDravevio_Mode_80x32 and IPIDUMD. For each valid ID,
 * the checking converter and the plain converter must return the same IP, and Change_IPToID must
 * give back the same ID. IDs with a field out of range must make the checking converter throw
 * ArgumentException. Get_MulticastIP combines a group selector, a number and an ID into a
 * 238.0.x.y address.
 */
using System;
using ManagerCenter.Confige;
using Xunit;

namespace ManagerCenter.Confige.Tests
{
    public class IPIDDravevioTests
    {
        [Theory]
        [InlineData(new byte[] { 0x61, 0x12, 0x03, 0x05, 0x02, 0x01 }, new byte[] { 10, 30, 197, 8 })]  // Unit_Home
        [InlineData(new byte[] { 0x35, 0x12, 0x03, 0x00, 0x03, 0x00 }, new byte[] { 10, 30, 192, 34 })] // Unit_DoorS1
        [InlineData(new byte[] { 0x12, 0x00, 0x15, 0x00, 0x00, 0x00 }, new byte[] { 10, 0, 1, 15 })]    // OfficeBuild
        public void ChangeIDToIP_PacksEachDeviceType_AndChangeIPToIDRestoresTheID(byte[] id, byte[] ip)
        {
            IPIDDravevio d = new IPIDDravevio();
            // The checking and the plain paths must agree on every valid ID, so range checks must
            // not change the packing.
            Assert.Equal(ip, d.Change_IDToIPWithException(id));
            Assert.Equal(ip, d.Change_IDToIP(id));
            Assert.Equal(id, d.Change_IPToID(ip));
        }

        [Theory]
        [InlineData(new byte[] { 0x61, 0x99, 0x99, 0x05, 0x02, 0x01 })] // building 1089
        [InlineData(new byte[] { 0x61, 0x12, 0x03, 0x00, 0x02, 0x01 })] // floor 0
        [InlineData(new byte[] { 0x12, 0x00, 0x00, 0x00, 0x00, 0x00 })] // number 0
        [InlineData(new byte[] { 0x62, 0x12, 0x03, 0x05, 0x02, 0x05 })] // Unit_Gate device 5
        [InlineData(new byte[] { 0x35, 0x00, 0x00, 0x00, 0x03, 0x00 })] // Unit_DoorS1 in unit 0
        public void ChangeIDToIPWithException_ThrowsOnFieldOutOfRange(byte[] id)
        {
            // A fresh instance is made per case, so no converter state is shared between the
            // rejected IDs.
            Assert.Throws<ArgumentException>(() => new IPIDDravevio().Change_IDToIPWithException(id));
        }

        [Fact]
        public void GetMulticastIP_NumbersUnitAndIndoorGroups()
        {
            Assert.Equal(new byte[] { 238, 0, 2, 1 },
                new IPIDDravevio().Get_MulticastIP(IPIDDravevio.UNIT_MULICASTIP, 1, new byte[] { 0x61, 0x00, 0x01, 0x05, 0x02, 0x01 }));
            Assert.Equal(new byte[] { 238, 0, 14, 98 },
                new IPIDDravevio().Get_MulticastIP(IPIDDravevio.INDOOR_MULICASTIP, 0, new byte[] { 0x61, 0x00, 0x02, 0x05, 0x02, 0x01 }));
        }
    }

    public class IPIDDravevio_Mode_80x32Tests
    {
        [Theory]
        [InlineData(new byte[] { 0x61, 0x00, 0x05, 0x02, 0x03, 0x01 }, new byte[] { 10, 1, 66, 16 })]
        [InlineData(new byte[] { 0x61, 0x01, 0x02, 0x70, 0x03, 0x01 }, new byte[] { 10, 128, 7, 16 })] // unit 70 carried as building 512, unit 7
        public void ChangeIDToIP_PacksBuildingUnitRoom_AndChangeIPToIDRestoresTheID(byte[] id, byte[] ip)
        {
            IPIDDravevio_Mode_80x32 d = new IPIDDravevio_Mode_80x32();
            // Both cases expect the checking and the plain conversion to give the same IP, and the
            // reverse to restore all six ID bytes.
            Assert.Equal(ip, d.Change_IDToIPWithException(id));
            Assert.Equal(ip, d.Change_IDToIP(id));
            Assert.Equal(id, d.Change_IPToID(ip));
        }

        [Theory]
        [InlineData(new byte[] { 0x61, 0x00, 0x05, 0x00, 0x03, 0x01 })] // unit 0
        [InlineData(new byte[] { 0x61, 0x00, 0x05, 0x02, 0x33, 0x01 })] // room 33
        [InlineData(new byte[] { 0x61, 0x00, 0x05, 0x02, 0x03, 0x05 })] // number 5
        [InlineData(new byte[] { 0x62, 0x00, 0x05, 0x02, 0x03, 0x05 })] // gate number 5
        [InlineData(new byte[] { 0x35, 0x00, 0x00, 0x00, 0x03, 0x00 })] // door station in building 0
        public void ChangeIDToIPWithException_ThrowsOnFieldOutOfRange(byte[] id)
        {
            // Each rejected ID here has a single field out of range, named in its comment, so a
            // throw points to that one check.
            Assert.Throws<ArgumentException>(() => new IPIDDravevio_Mode_80x32().Change_IDToIPWithException(id));
        }

        [Fact]
        public void GetMulticastIP_NumbersUnitAndIndoorGroups()
        {
            Assert.Equal(new byte[] { 238, 0, 2, 1 },
                new IPIDDravevio_Mode_80x32().Get_MulticastIP(IPIDDravevio_Mode_80x32.UNIT_MULICASTIP, 1, new byte[] { 0x61, 0x00, 0x01, 0x02, 0x05, 0x01 }));
            Assert.Equal(new byte[] { 238, 0, 4, 37 },
                new IPIDDravevio_Mode_80x32().Get_MulticastIP(IPIDDravevio_Mode_80x32.INDOOR_MULICASTIP, 0, new byte[] { 0x61, 0x00, 0x01, 0x02, 0x05, 0x01 }));
        }
    }

    public class IPIDUMDTests
    {
        [Theory]
        [InlineData(new byte[] { 0x12, 0x00, 0x05, 0x00, 0x00, 0x00 }, new byte[] { 10, 0, 0, 36 })]   // network device
        [InlineData(new byte[] { 0x61, 0x00, 0x01, 0x00, 0x02, 0x01 }, new byte[] { 10, 0, 2, 108 })]  // indoor phone, slot 620
        public void ChangeIDToIP_NumbersTheSlot_AndChangeIPToIDRestoresTheID(byte[] id, byte[] ip)
        {
            IPIDUMD u = new IPIDUMD();
            Assert.Equal(ip, u.Change_IDToIP(id));
            Assert.Equal(id, u.Change_IPToID(ip));
        }

        [Fact]
        public void GetMulticastIP_NumbersUnitAndIndoorGroups()
        {
            // 2 is the unit selector, which IPIDUMD keeps private.
            Assert.Equal(new byte[] { 238, 0, 2, 0 },
                new IPIDUMD().Get_MulticastIP(2, 1, new byte[] { 0x61, 0x00, 0x01, 0x00, 0x01, 0x01 }));
            Assert.Equal(new byte[] { 238, 0, 4, 0 },
                new IPIDUMD().Get_MulticastIP(IPIDUMD.INDOOR_MULICASTIP, 0, new byte[] { 0x61, 0x00, 0x01, 0x00, 0x01, 0x01 }));
        }
    }
}
