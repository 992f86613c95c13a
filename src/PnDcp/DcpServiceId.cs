/*
 * DCP service IDs: Get 3, Set 4 and Identify 5; no member is zero.
 */
namespace PcapDotNet.Packets.PnDcp
{
    //Table 505 – Service-ID Value
    ///<summary>
    ///Values for the ServiceId DCP option.
    /// </summary>
    public enum DcpServiceId
    {
        Get = 0x03,
        Set = 0x04,
        Identify = 0x05
    }
}
