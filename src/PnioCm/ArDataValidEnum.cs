/*
 * Data-valid flag for an AR: zero means invalid, one means valid.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ArDataValidEnum
    {
        Invalid = 0x0,
        Valid = 0x1
    }
}
