/*
 * Suboption codes 1 to 5 of the DCP NmeDomain option, whose option code is 7 in DcpOption.
 */
namespace PcapDotNet.Packets.PnDcp
{
    //Table 521 – NmeDomain options and suboptions
    /// <summary>
    /// Values for the Suboption field in the DcpNmeDomainOption DCP option.
    /// </summary>
    public enum DcpNmeDomainSuboption
    {
        NmeDomain = 1,
        NmePrio = 2,
        NmeParameterUuid = 3,
        NmeName = 4,
        NmeCimInterface = 5
    }
}
