/*
 * Provider state flag of an AR: zero is Stop, one is Run.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ArProviderStateEnum
    {
        Stop = 0,
        Run = 1
    }
}
