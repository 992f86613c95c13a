namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// PN-DCP Control Block Qualifier (RequestBlock + ResponseBlock)
    /// </summary>
    public class PnDcpBlockQualifier : Datagram
    {
        /// <summary>
        /// Holds the block payload; the qualifier is not cached but read from it on each access.
        /// </summary>
        internal PnDcpBlockQualifier(DcpOption option, byte suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;
        }

        /// <summary>
        /// DCP Header Option
        /// </summary>
        public DcpOption Option { get; set; }

        /// <summary>
        /// DCP Header Suboption
        /// </summary>
        public byte Suboption { get; set; }

        /// <summary>
        /// DCP Block Length (without Option, Suboption and Padding). 
        /// Can only be set on initial construction.
        /// </summary>
        public ushort DcpBlockLength { get; set; }

        /// <summary>
        /// Block Qualifier
        /// </summary>
        public ushort BlockQualifier
        {
            // Reads two big-endian bytes at the start of the payload, so the payload must hold at
            // least two bytes.
            get { return ReadUShort(Offset.BlockQualifier, Endianity.Big); }
        }

        static class Offset
        {
            public const int BlockQualifier = 0;
        }

    }
}
