/*
 * AR type codes; the values are sparse, ranging from 1 to 0x20.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ArTypeEnum
    {
        IocArSingle = 0x0001,
        IosAr = 0x0006,
        IocArSingleUsingRT_CLASS_3 = 0x0010,
        IocArSr = 0x0020
    }
}
