/*
 * Operation numbers 0 to 5: connect, release, read, write, control and implicit read.
 */
namespace PcapDotNet.Packets.Rpc
{
    public enum RpcOperation : byte
    {
        Connect = 0x00,
        Release = 0x01,
        Read = 0x02 ,
        Write = 0x03,
        Control = 0x04,
        ReadImplicit = 0x05
    }
}
