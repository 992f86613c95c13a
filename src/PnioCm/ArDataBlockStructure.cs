/*
 * Parses an AR data block: a lazily read block header, a 16-bit AR count at offset 6, then a run
 * of ArDataStructure entries starting at offset 8. Each entry is built from the bytes that remain
 * after its start and reports how many bytes it consumed, which moves the position on to the next
 * entry.
 */
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Class representing the AR data.
    /// </summary>
    public class ArDataBlockStructure : Datagram
    {
        private IodBlockHeader blockHeader;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ArDataBlockStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        /// <summary>
        /// Gets the BlockHeader.
        /// </summary>
        public IodBlockHeader BlockHeader
        {
            get
            {
                if (this.blockHeader == null)
                {
                    this.blockHeader = new IodBlockHeader(this.Buffer, this.StartOffset, IodBlockHeader.Size);
                }

                return this.blockHeader;
            }
        }

        /// <summary>
        /// Gets the NumberOfArs.
        /// </summary>
        public ushort NumberOfArs
        {
            get
            {
                // Read on each access, relative to StartOffset, from bytes 6 and 7 in big-endian
                // order.
                return this.ReadUShort(Offset.NumberOfArs, PcapDotNet.Packets.Endianity.Big);
            }
        }

        public List<ArDataStructure> ArDataBlocks { get; private set; }

        private void ParseBlocks()
        {
            int pos = 8;
            this.ArDataBlocks = new List<ArDataStructure>();

            // A count of zero leaves ArDataBlocks empty without reading any further.
            if (this.NumberOfArs > 0)
            {
                while (pos < this.BlockHeader.BlockLength)
                {
                    // The header's BlockVersionLow is passed to every entry and decides whether
                    // that entry uses the legacy layout or the newer one.
                    ArDataStructure arDataBlock = new ArDataStructure(this.ReadBytes(pos, this.Length - pos), 0, this.Length - pos, this.BlockHeader.BlockVersionLow);
                    pos += arDataBlock.BlockLength;
                    this.ArDataBlocks.Add(arDataBlock);
                }
            }
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int NumberOfArs = 6;
            public const int Data = 8;
        }
    }
}
