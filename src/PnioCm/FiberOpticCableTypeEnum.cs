/*
 * Fiber optic cable installation types; zero means no cable type is specified.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum FiberOpticCableTypeEnum
    {
        NoCableSpecified = 0,
        FixedInstallation = 1,
        FlexibleInstallation = 2,
        OutdoorCable = 3
    }
}
