/*
 * Writing 0b010 into the three bits from bit 2 of 0xFF gives 0b1110_1011. The value 8 does not fit
 * in three bits and 2 is not a bit value, so both throw.
 */
using System;
using Xunit;

namespace PcapDotNet.Packets.Tests
{
    public class BitExtensionsTests
    {
        [Fact]
        public void BitAreasAreSetAndReadWithinTheirRange()
        {
            byte value = ((byte)0xFF).SetBitArea(2, 3, 0b010);

            Assert.Equal(0b1110_1011, value);
            Assert.Equal(0b010, value.GetBitArea(2, 3));
            Assert.Equal(0b1111_0111, ((byte)0xFF).SetBit(3, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => ((byte)0).SetBitArea(2, 3, 8));
            Assert.Throws<ArgumentOutOfRangeException>(() => ((byte)0).SetBit(1, 2));
        }
    }
}
