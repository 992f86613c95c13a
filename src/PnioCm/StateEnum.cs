/*
 * State codes; only Active, 1, is named.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum StateEnum
    {
        Active = 1,
    }
}
