namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// PN-DCP Control Block Specific (RequestBlock)
    /// </summary>
    public class PnDcpBlockSpecific
    {
        /// <summary>
        /// Holds only the header values; PnDcpLayer writes just Option and Suboption for this
        /// block, not the length.
        /// </summary>
        public PnDcpBlockSpecific(byte option, byte suboption, ushort dcpBlockLength)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;
        }

        /// <summary>
        /// DCP Header Option
        /// </summary>
        public byte Option { get; set; }

        /// <summary>
        /// DCP Header Suboption
        /// </summary>
        public byte Suboption { get; set; }

        /// <summary>
        /// DCP Block Length (without Option, Suboption and Padding). 
        /// Can only be set on initial construction.
        /// </summary>
        public ushort DcpBlockLength { get; set; }
    }
}
