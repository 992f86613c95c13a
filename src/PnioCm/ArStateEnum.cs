/*
 * AR state flag: zero marks Backup, one marks Primary.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ArStateEnum
    {
        Backup = 0,
        Primary = 1
    }
}
