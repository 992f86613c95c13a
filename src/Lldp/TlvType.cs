
/*
 * LLDP TLV type codes, together with the organization codes paired with organization-specific
 * TLVs.
 */
namespace PcapDotNet.Packets.Lldp
{
    public enum OrganizationCode
    {
        Profinet = 0x0ecf,
        Ieee =0x120F
    }

    public enum TlvType
    {
        /// <summary>
        /// End is zero, so it is also the default TlvType value.
        /// </summary>
        End = 0x00,
        ChassisId=0x01,
        PortId=0x02,
        TimeToLive=0x03,
        PortDescription=0x04,
        SystemName=0x05,
        SystemDescription=0x06,
        Capabilities=0x07,
        ManagementAddress=0x08,
        OrganizationSpecific=0x7f
   }
}
