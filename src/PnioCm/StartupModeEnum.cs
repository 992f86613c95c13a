/*
 * Startup mode: zero is Legacy, one is Advanced.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum StartupModeEnum
    {
        Legacy = 0,
        Advanced = 1,
    }
}
