/*
 * Maintenance qualifier codes 0 to 3; zero means not set.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum Qualifier
    {
        NotSet = 0,
        NormalMaintenanceReq = 1,
        MaintenanceReqMaintenanceDmd = 2,
        MaintenanceDmdFailure = 3
    }
}
