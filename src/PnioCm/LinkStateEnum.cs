/*
 * Link states numbered 1 to 7; no member is zero.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum LinkStateEnum
    {
        Up = 1,
        Down = 2,
        Testing = 3,
        Unknown = 4,
        Dormant = 5,
        NotPresent = 6,
        LowerLayerDown = 7
    }
}
