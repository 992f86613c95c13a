/*
 * Parses and writes the six-byte header that opens each block in this namespace: a big-endian
 * 16-bit type, a big-endian 16-bit length, and two single version bytes. The buffer constructor
 * reads all four fields once, at construction, into properties. The value constructor holds only
 * the given fields, which Write then lays out in the same order. The nested Offset class fixes the
 * byte positions that ParseBlocks reads.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class IodBlockHeader : Datagram
    {
        /// <summary>
        /// Two ushorts plus two bytes. Callers pass this as the length when they wrap a header
        /// found inside a larger buffer.
        /// </summary>
        public const int Size = 6;

        public IodBlockHeader(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// The base datagram is given no buffer, so this instance carries only the four values
        /// passed in, for later use by Write.
        /// </summary>
        public IodBlockHeader(ushort blockType, ushort blockLength, byte blockVersionHigh, byte blockVersionLow)
            : base(null, 0, 0)
        {
            this.BlockType = blockType;
            this.BlockLength = blockLength;
            this.BlockVersionHigh = blockVersionHigh;
            this.BlockVersionLow = blockVersionLow;
        }

        public ushort BlockType { get; private set; }

        public ushort BlockLength { get; private set; }

        public byte BlockVersionHigh { get; private set; }

        public byte BlockVersionLow { get; private set; }


        private void ParseBlocks()
        {
            this.BlockType = ReadUShort(Offset.BlockType, Endianity.Big);
            this.BlockLength = ReadUShort(Offset.BlockLength, Endianity.Big);
            this.BlockVersionHigh = ReadByte(Offset.BlockVersionHigh);
            this.BlockVersionLow = ReadByte(Offset.BlockVersionLow);
        }

        /// <summary>
        /// Writes the IODBlockHeader data into the given buffer
        /// </summary>
        /// <param name="buffer">The buffer to write the data into.</param>
        /// <param name="offset">The beginning of the IODBlockHeader in the buffer.</param>
        /// <param name="endianity">The endianity of the data that will be written in the buffer.</param>
        /// <returns>The offset where the datagram ended in the buffer.</returns>
        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            // Each field moves offset forward by its own width, so the return value is always the
            // input offset plus Size. Only the two ushorts depend on endianity. Writing with
            // Endianity.Big gives back the layout that ParseBlocks reads.
            buffer.Write(offset, this.BlockType, endianity);
            offset += 2;
            buffer.Write(offset, this.BlockLength, endianity);
            offset += 2;
            buffer.Write(offset, this.BlockVersionHigh);
            offset += 1;
            buffer.Write(offset, this.BlockVersionLow);
            offset += 1;
            return offset;
        }

        private static class Offset
        {
            public const int BlockType = 0;
            /// <summary>
            /// Layout traced: BlockType is bytes 0-1, BlockLength 2-3, BlockVersionHigh 4 and
            /// BlockVersionLow 5.
            /// </summary>
            public const int BlockLength = 0 + sizeof(ushort);
            public const int BlockVersionHigh = BlockLength + sizeof(ushort);
            public const int BlockVersionLow = BlockVersionHigh + sizeof(byte);
        }
    }
}
