/*
 * Holds a single 4-byte status word. The parsing constructor reads it big-endian, and Write puts
 * it back in the caller's endianity.
 */
namespace PcapDotNet.Packets.Rsi
{
    public class RsiError : Datagram
    {
        private static class Offset
        {
            public const int Status = 0;
        }

        public RsiError(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public RsiError() : base(new byte[0], 0, 0)
        {
        }

        public RsiStatus Status { get; set; }

        private void ParseBlocks()
        {
            Status = new RsiStatus(ReadUInt(Offset.Status, Endianity.Big));
        }

        /// <summary>
        /// Returns the offset just past the 4 bytes. After the parameterless constructor, Status
        /// must be set before this is called.
        /// </summary>
        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            buffer.Write(startOffset, Status.Status, endianity);
            return startOffset + sizeof(uint);
        }
    }
}
