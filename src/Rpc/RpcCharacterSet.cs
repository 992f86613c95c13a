/*
 * RPC character set codes: zero is ASCII, one is EBCDIC.
 */
namespace PcapDotNet.Packets.Rpc
{
    /// <summary>
    /// List of both available character sets
    /// </summary>
    public enum RpcCharacterSet : byte
    {
        Ascii = 0,
        Ebcdic = 1
    }
}
