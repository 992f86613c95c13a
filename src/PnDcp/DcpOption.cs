/*
 * DCP option codes; most have a matching suboption enum, and All is 0xFF.
 */
namespace PcapDotNet.Packets.PnDcp
{
    //Table 508 – Option for DCP
    public enum DcpOption
    {
        Reserved = 0x00,
        Ip = 0x01,
        DeviceProperties = 0x02,
        Dhcp = 0x03,
        Reserved4 = 0x04,
        Control = 0x05,
        DeviceInitiative = 0x06,
        NmeDomainOption = 0x07,
        All = 0xFF
    }
}
