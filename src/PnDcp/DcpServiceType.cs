/*
 * DCP service types; Request is zero, so a default value reads as a request.
 */
namespace PcapDotNet.Packets.PnDcp
{
    //Table 506 – Service-Type Values
    /// <summary>
    /// Values for the ServiceType DCP option.
    /// </summary>
    public enum DcpServiceType
    {
        Request = 0x00,
        Response = 0x01
        // 0x02-0x7F Reserved
        // 0x80-0xFF Manufacturer specific
    }
}
