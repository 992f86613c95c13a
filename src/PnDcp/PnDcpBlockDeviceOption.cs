/*
 * Holds one option/suboption pair, as listed by a device options block.
 */
namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockDeviceOption
    {
        internal PnDcpBlockDeviceOption(DcpOption option, byte suboption)
        {
            Option = option;
            Suboption = suboption;
        }
        public DcpOption Option { get; set; }
        public byte Suboption { get; set; }
    }
}
