/*
 * RPC floating point format codes 0 to 3; zero, IEEE, is also the default value.
 */
namespace PcapDotNet.Packets.Rpc
{
    /// <summary>
    /// List of all four types of interpretation of floating points.
    /// </summary>
    public enum RpcFloatingPointRepresentation : byte
    {
        Ieee = 0,
        Vax  = 1,
        Cray = 2,
        Ibm  = 3
    }
}
