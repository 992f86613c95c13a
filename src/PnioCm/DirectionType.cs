/*
 * Data direction codes; InputOutut, 3, is Input 1 plus Output 2.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum DirectionType
    {
        ManufacturerSpecific = 0,
        Input = 1,
        Output = 2,
        InputOutut = 3
    }
}
