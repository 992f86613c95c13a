/*
 * Station problem indicator flag: zero signals Problem, one signals Ok.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ArStationProblemIndicatorEnum
    {
        Problem = 0,
        Ok = 1
    }
}
