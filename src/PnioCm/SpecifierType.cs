/*
 * Diagnosis specifier codes 0 to 3; zero is reserved.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum SpecifierType
    {
        Reserved = 0,
        Appears = 1,
        Disappears = 2,
        AppearsButOtherRemain = 3,
    }
}
