/*
 * Supervisor takeover flag: zero means not allowed, one means allowed.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum SupervisorTakeoverEnum
    {
        NotAllowed = 0,
        Allowed = 1
    }
}
