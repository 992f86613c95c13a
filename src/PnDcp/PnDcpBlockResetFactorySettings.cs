namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// PN-DCP Control Block ResetFactorySettings
    /// </summary>
    public class PnDcpBlockResetFactorySettings
    {
        /// <summary>
        /// Plain value holder with no buffer behind it; the data word is passed in already decoded.
        /// </summary>
        public PnDcpBlockResetFactorySettings(DcpOption option, DcpControlSuboption suboption, ushort dcpBlockLength, ushort data)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;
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
        /// Data
        /// </summary>
        public ushort Data { get; set; }

        /// <summary>
        /// Layout is a two-byte qualifier at offset 0 followed by the two-byte data at offset 2.
        /// </summary>
        static class Offset
        {
            public const int BlockQualifier = 0;
            public const int Data = BlockQualifier + sizeof(ushort);
        }

    }
}
