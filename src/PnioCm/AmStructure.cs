/*
 * Holds two mutable static byte values, 1 and 2.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public static class AmStructure
    {
        public static byte LevelStructure = 1;
        public static byte SlotStructure = 2;
    }
}
