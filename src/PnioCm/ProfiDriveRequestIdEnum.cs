/*
 * Request ID values: zero is Unknown, 1 is Ok and 129 is Problem.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ProfiDriveRequestIdEnum
    {
        Unknown = 0,
        Ok = 1,
        Problem = 129
    }
}
