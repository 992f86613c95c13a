/*
 * Offers two views of a port statistic block. PdPortStatisticRecord wraps the whole record and,
 * when it gets at least 16 bytes, builds a PdPortStatisticStructure over the same bytes.
 * PdPortStatisticStructure reads six big-endian 32-bit counters that follow an eight-byte prefix.
 * Both types parse the header at offset 0 on first use and cache it.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class PdPortStatisticRecord : Datagram
    {
        private IodBlockHeader blockHeader;

        public PdPortStatisticRecord(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            // With fewer than 16 bytes, PdPortStatisticStructure stays null.
            if (length >= 16)
            {
                // The structure gets the same buffer, offset and length as this record, so both
                // start at the same header.
                this.PdPortStatisticStructure = new PdPortStatisticStructure(buffer, offset, length);
            }
        }

        /// <summary>
        /// IODBlock Header 
        /// </summary>
        public IodBlockHeader BlockHeader
        {
            get
            {
                if (this.blockHeader == null)
                {
                    this.blockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
                }

                return this.blockHeader;
            }
        }

        public PdPortStatisticStructure PdPortStatisticStructure { get; set; }

        private static class Offset
        {
            public const int BlockHeader = 0;
        }
    }
    public class PdPortStatisticStructure : Datagram
    {
        private IodBlockHeader blockHeader;

        public PdPortStatisticStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            // The counters need 32 bytes. Example: a length from 16 to 31 still builds the
            // structure, but all six counters stay zero.
            if (length >= Offset.IfOutErrors + 4)
            {
                ParseData();
            }
        }

        /// <summary>
        /// IODBlock Header 
        /// </summary>
        public IodBlockHeader BlockHeader
        {
            get
            {
                if (this.blockHeader == null)
                {
                    this.blockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
                }

                return this.blockHeader;
            }
        }

        public uint IfInOctets { get; set; }
        public uint IfOutOctets { get; set; }
        public uint IfInDiscards { get; set; }
        public uint IfOutDiscards { get; set; }
        public uint IfInErrors { get; set; }
        public uint IfOutErrors { get; set; }

        /// <summary>
        /// The six counters are consecutive four-byte big-endian values covering bytes 8-31.
        /// </summary>
        private void ParseData()
        {
            this.IfInOctets = this.ReadUInt(Offset.IfInOctets, Endianity.Big);
            this.IfOutOctets = this.ReadUInt(Offset.IfOutOctets, Endianity.Big);

            this.IfInDiscards = this.ReadUInt(Offset.IfInDiscards, Endianity.Big);
            this.IfOutDiscards = this.ReadUInt(Offset.IfOutDiscards, Endianity.Big);

            this.IfInErrors = this.ReadUInt(Offset.IfInErrors, Endianity.Big);
            this.IfOutErrors = this.ReadUInt(Offset.IfOutErrors, Endianity.Big);
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            /// <summary>
            /// Offsets are relative to the start of the block. Example: IfInErrors occupies bytes
            /// 24-27.
            /// </summary>
            public const int IfInOctets = BlockHeader + 8;
            public const int IfOutOctets = BlockHeader + 12;
            public const int IfInDiscards = BlockHeader + 16;
            public const int IfOutDiscards = BlockHeader + 20;
            public const int IfInErrors = BlockHeader + 24;
            public const int IfOutErrors = BlockHeader + 28;
        }
    }
}
