/*
 * Round-trips five IDs, one for each layout in the inline comments, through the static
 * Header.Change_IDToIP and back through Change_IPToID, and checks the BCD helpers. Warning 618 is
 * silenced for the whole test class.
 */
using System;
using ManagerCenter.Confige;
using Xunit;

namespace ManagerCenter.Confige.Tests
{
#pragma warning disable 618
    public class HeaderTests
    {
        [Theory]
        [InlineData(new byte[] { 0x61, 0x12, 0x03, 0x05, 0x02, 0x01 }, new byte[] { 10, 30, 197, 1 })]   // indoor phone
        [InlineData(new byte[] { 0x61, 0x00, 0x00, 0x01, 0x23, 0x02 }, new byte[] { 10, 255, 195, 59 })] // building 0 marker 1023
        [InlineData(new byte[] { 0x62, 0x12, 0x03, 0x05, 0x02, 0x01 }, new byte[] { 10, 30, 197, 193 })] // encrypted, Num + 6
        [InlineData(new byte[] { 0x35, 0x12, 0x03, 0x00, 0x07, 0x00 }, new byte[] { 10, 30, 192, 49 })]  // public device
        [InlineData(new byte[] { 0x14, 0x00, 0x07, 0x00, 0x00, 0x00 }, new byte[] { 10, 0, 4, 7 })]      // system device
        public void ChangeIDToIP_PacksEachLayout_AndChangeIPToIDRestoresTheID(byte[] id, byte[] ip)
        {
            Assert.Equal(ip, Header.Change_IDToIP(id));
            // The reverse conversion gets its own copy of the expected IP, so it cannot change the
            // array that the attributes supplied.
            Assert.Equal(id, Header.Change_IPToID((byte[])ip.Clone()));
        }

        [Fact]
        public void BCDToInt_And_IntToBCD_ConvertBetweenNibblesAndDecimal()
        {
            // In BCD each hex digit holds one decimal digit, so 0x25 reads as 25.
            Assert.Equal(25, Header.BCDToInt(0x25));
            Assert.Equal(0x0123, Header.IntToBCD(123));
            // Casting to byte keeps only the low byte, 0x0123 becomes 0x23, which holds the last
            // two decimal digits.
            Assert.Equal(0x23, (byte)Header.IntToBCD(123));
        }
    }
#pragma warning restore 618
}
