using System;

namespace PcapDotNet.Packets
{
    /// <summary>
    /// Contains methods that allow reading and setting bits and bit areas.
    /// </summary>
    public static class BitExtensions
    {

        /// <summary>
        /// Sets a single bit at the given integer position to the specified value.
        /// </summary>
        /// <param name="input">Input to set the value in.</param>
        /// <param name="bitOffset">The bit offset inside the value.</param>
        /// <param name="value">The value to set the bit to (0 or 1).</param>
        /// <returns>A new value with the bit value set.</returns>
        public static byte SetBit(this byte input, int bitOffset, byte value)
        {
            if (value != 1 && value != 0)
                throw new ArgumentOutOfRangeException("Value must be 0 or 1, passed value was " + value);
            // Clears the target bit, then ORs in the new one, so setting bit 3 of 0b1111_1111 to 0
            // gives 0b1111_0111.
            return (byte)((input & ~(1 << bitOffset)) | (value << bitOffset));
        }

        /// <summary>
        ///  Sets an area of bits in a byte.
        ///  This method will make sure that the value will be inside the specified bit area.
        /// </summary>
        /// <param name="input">Input to set the value in.</param>
        /// <param name="bitOffset">The offset into the value in which to set the bit area.</param>
        /// <param name="bitLength">The length of the area to set.</param>
        /// <param name="value">The value to set the bit area to.</param>
        public static byte SetBitArea(this byte input, int bitOffset, int bitLength, byte value)
        {
            byte newValue = input;
            // Rejects values wider than the area: with bitLength 3 anything from 8 up throws
            // before any bits are touched.
            if (value >= Math.Pow(2, bitLength))
                throw new ArgumentOutOfRangeException("value", "Value must fit into specified bit length.");
            // Clear the bits
            for (int i = 0; i < bitLength; ++i)
                newValue &= (byte)~(1 << (bitOffset + i));
            // The area must be cleared first, or old ones would survive the OR, since the OR can
            // only add bits.
            newValue |= (byte)(value << bitOffset);
            return newValue;
        }

        /// <summary>
        /// Gets a bit (0 or 1) at the given bit position inside a byte.
        /// </summary>
        public static bool GetBit(this byte input, int bitOffset)
        {
            // Shifts the masked bit down to position 0 so the comparison with 1 works for any
            // offset.
            return ((input & (1 << bitOffset)) >> bitOffset) == 1;
        }

        /// <summary>
        /// Gets an area of bits inside a byte.
        /// </summary>
        /// <param name="input">The input view get the value from.</param>
        /// <param name="bitOffset">The offset into the value to start reading the bit area from.</param>
        /// <param name="bitLength">The length of the bit area inside the value.</param>
        /// <returns>The bit area as a lower-order aligned byte (last x bits of the value).</returns>
        public static byte GetBitArea(this byte input, int bitOffset, int bitLength)
        {
            byte result = 0;
            for (int i = 0; i < bitLength; ++i)
                result |= (byte)(input & (1 << i + bitOffset));
            result >>= bitOffset;
            return result;
        }

        /// <summary>
        /// Gets a bit at the given bit position (0 = least significant) of the byte at the given index.
        /// </summary>
        public static bool ReadBit(this byte[] data, int byteIndex, int bitIndex)
        {
            return data[byteIndex].GetBit(bitIndex);
        }

        /// <summary>
        /// Splits the value into its four bytes; with littleEndian false the most significant byte comes first.
        /// </summary>
        public static byte[] ToBytes(this uint value, bool littleEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian != littleEndian)
                Array.Reverse(bytes);
            return bytes;
        }
    }
}
