/*
 * Port media types; zero is Unknown and therefore also the default.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum MediaTypeEnum
    {
        Unknown = 0,
        CopperCable = 1,
        FiberOpticCable = 2,
        RadioCommunication = 3,
    }
}
