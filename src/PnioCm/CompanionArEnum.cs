/*
 * Companion AR codes: zero for a single AR, then a pair, then the first companion.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum CompanionArEnum
    {
        SingleAr = 0x0000,
        CompanionArPair = 0x0001,
        CompanionAr1 = 0x0002
    }
}
