/*
 * Alarm CR type codes; only AlarmCR, value 1, is named.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum AlarmCrTypeEnum
    {
        AlarmCR = 0x0001,
    }
}
