/*
 * Holds three ints and writes them as consecutive 4-byte values in the given byte order: maximum
 * count, offset, then actual count. It returns a position 12 bytes further on.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class PnioCmArray
    {
        public PnioCmArray(int maximumCount, int offset, int actualCount)
        {
            MaximumCount = maximumCount;
            Offset = offset;
            ActualCount = actualCount;
        }

        public int MaximumCount { get; private set; }

        public int Offset { get; private set; }

        /// <summary>
        /// Only ActualCount can change after construction.
        /// </summary>
        public int ActualCount { get; set; }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            buffer.Write(offset, MaximumCount, endianity);
            offset += 4;

            buffer.Write(offset, Offset, endianity);
            offset += 4;

            buffer.Write(offset, ActualCount, endianity);
            offset += 4;

            return offset;
        }
    }
}
