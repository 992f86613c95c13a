/*
 * Presence flag in which zero means One and one means None.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ArIsPresentEnum
    {
        One = 0,
        None = 1
    }
}
