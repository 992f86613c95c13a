/*
 * IEEE organization-specific LLDP TLV subtypes; other subtype values have no named member.
 */
namespace PcapDotNet.Packets.Lldp
{
    /// <summary>
    /// Defined in Std 802.1 AB-2009.
    /// </summary>
    public enum IeeeSubtype
    {
        MacPhyConfiguration = 0x01,

        MaximumFrameSize = 4,
    }
}
