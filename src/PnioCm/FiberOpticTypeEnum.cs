/*
 * Fiber optic types numbered 0 to 8, with zero meaning that no fiber type is adjusted.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum FiberOpticTypeEnum
    {
        NoFiberTypeAdjusted = 0,
        SingleModeFiber9um = 1,
        MultiModeFiber50um = 2,
        MultiModeFiber625um = 3,
        SiPof05 = 4,
        SiPcf036 = 5,
        LowNaPof03 = 6,
        GiPof = 7,
        GiPcf = 8
    }
}
