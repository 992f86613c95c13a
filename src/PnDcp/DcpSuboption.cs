/*
 * Suboption code that selects all suboptions, 0xFF, like DcpOption.All.
 */
namespace PcapDotNet.Packets.PnDcp
{
    //Table 511 – Suboptions for DCP device options 
    ///<summary>
    ///Values for the DcpSuboption DCP option.
    /// </summary>
    public enum DcpSuboption
    {
        All = 0xFF
    }
}
