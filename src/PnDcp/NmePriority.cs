/*
 * NME priority levels, rising from Lowest 1 to Highest 4; zero is Reserved.
 */
namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// NmePriority
    /// </summary>
    public enum NmePriority
    {
        Reserved = 0x00,
        Lowest = 0x01,
        Low = 0x02,
        High = 0x03,
        Highest = 0x04
    }
}
