/*
 * Suboption codes of the DCP IP option: MAC, IP and full IP.
 */
namespace PcapDotNet.Packets.PnDcp
{
    //Table 510 – IP suboptions 
    ///<summary>
    ///Values for the IP sub options in the IP DCP option.
    /// </summary>
    public enum DcpIpSuboption
    {
        Mac = 0x01,
        Ip = 0x02,
        FullIp = 0x03
    }
}
