/*
 * DCE RPC integer byte order flag; EpmLayer maps LittleEndian to Endianity.Small and anything else
 * to Big.
 */
namespace PcapDotNet.Packets.Rpc
{
    /// <summary>
    /// List the 2 available interpretation of numbers.
    /// </summary>
    public enum RpcByteOrder : byte
    {
        BigEndian = 0,
        LittleEndian = 1
    }
}
