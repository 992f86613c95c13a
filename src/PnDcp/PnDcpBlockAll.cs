/*
 * Holds the option, suboption and block length of a DCP block as plain settable properties, with
 * no payload and no parsing.
 */
namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockAll
    {
        private byte addFlags = 0;

        public PnDcpBlockAll(DcpOption option, DcpSuboption suboption, ushort dcpBlockLength)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;
        }

        public DcpOption Option { get; set; }
        public DcpSuboption Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
    }
}
