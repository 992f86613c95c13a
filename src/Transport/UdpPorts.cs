/*
 * Names UDP port numbers; ProfinetCm is 0x8894, decimal 34964.
 */
namespace PcapDotNet.Packets.Transport
{
    public enum UdpPorts
    {
        ProfinetCm = 0x8894,
    }
}
