/*
 * DHCP suboption codes used in DCP; HostName and DhcpClientIdentifier are written as decimal DHCP
 * option numbers.
 */
namespace PcapDotNet.Packets.PnDcp
{
    //Table 515 – Suboption for DHCP, PROFINET IO
    /// <summary>
    /// Values for the Suboption field in the DcpDhcpOption DCP option.
    /// </summary>
    public enum DcpDhcpSuboption
    {
        Unknown = 0x00,
        HostName = 12,
        DhcpClientIdentifier = 61
    }
}
