namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// PN-DCP Unknown DCP Block
    /// </summary>
    public class PnDcpBlockUnknownValues : Datagram
    {
        /// <summary>
        /// Kept for options the datagram does not recognise, so their raw bytes stay reachable.
        /// </summary>
        internal PnDcpBlockUnknownValues(DcpOption option, byte suboption, ushort dcpBlockLength, byte[] payload)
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
        /// Block Values
        /// </summary>
        public byte[] Values
        {
            // Returns the whole payload, Length bytes from offset 0.
            get { return ReadBytes(0, Length); }
        }
    }
}
