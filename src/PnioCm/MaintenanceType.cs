/*
 * Maintenance kinds, from Failure at zero up to QualifiedChannelQualifier at 3.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum MaintenanceType
    {
        Failure = 0,
        MaintenanceRequired = 1,
        MaintenanceDemanded = 2,
        QualifiedChannelQualifier = 3,
    }
}
