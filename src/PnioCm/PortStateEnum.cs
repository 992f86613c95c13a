/*
 * Port states 0 to 6, running from Unknown through Forwarding to Broken.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum PortStateEnum
    {
        Unknown = 0,
        Disabled = 1,
        Blocking = 2,
        Listening = 3,
        Learning = 4,
        Forwarding = 5,
        Broken = 6
    }
}
