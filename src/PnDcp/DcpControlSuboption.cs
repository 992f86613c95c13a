/*
 * Suboption codes of the DCP Control option, numbered 1 to 6; no member is zero, so the default
 * value matches none.
 */
namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// Values for the Suboption field in the DcpControl option.
    /// </summary>
    public enum DcpControlSuboption
    {
        // Table 514 – Suboption for "Control"
        Start = 0x01,
        Stop = 0x02,
        Signal = 0x03,
        Response = 0x04,
        FactoryReset = 0x05,
        ResetToFactory = 0x06
       
    }
}
