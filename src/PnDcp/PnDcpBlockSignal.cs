namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// PN-DCP Control Block Signal (RequestBlock)
    /// </summary>
    public class PnDcpBlockSignal : Datagram
    {
        /// <summary>
        /// Constructor for dissecting a DCP packet
        /// </summary>
        public PnDcpBlockSignal(DcpOption option, DcpControlSuboption suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            // Dissecting constructor: the qualifier is the first two big-endian bytes, and
            // everything after them becomes Data.
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;
            BlockQualifier = ReadUShort(Offset.BlockQualifier, Endianity.Big);
            // Assumes at least two payload bytes; with exactly two, Data is empty.
            Data = ReadBytes(Offset.Data, payload.Length - Offset.Data);
        }

        /// <summary>
        /// Constructor for a new DCP packet
        /// </summary>
        public PnDcpBlockSignal(DcpOption option, DcpControlSuboption suboption, ushort dcpBlockLength, ushort blockQualifier, byte[] data)
            : base(null, 0, 0)
        {
            // Building constructor: it has no buffer behind it, so only the properties carry the
            // values that PnDcpLayer writes.
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;
            BlockQualifier = blockQualifier;
            Data = data;
        }

        /// <summary>
        /// DCP Header Option
        /// </summary>
        public DcpOption Option { get; set; }

        /// <summary>
        /// DCP Header Suboption
        /// </summary>
        public DcpControlSuboption Suboption { get; set; }

        /// <summary>
        /// DCP Block Length (without Option, Suboption and Padding). 
        /// Can only be set on initial construction.
        /// </summary>
        public ushort DcpBlockLength { get; set; }

        /// <summary>
        /// Block Qualifier
        /// </summary>
        public ushort BlockQualifier { get; set; }

        /// <summary>
        /// The rest of the packet which is not defined by the specification
        /// </summary>
        public byte[] Data { get; set; }

        static class Offset
        {
            public const int BlockQualifier = 0;
            public const int Data = BlockQualifier + sizeof(ushort);
        }

    }
}
