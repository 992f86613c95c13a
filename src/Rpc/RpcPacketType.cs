/*
 * DCE RPC packet type codes from 0x00 to 0x12, numbered without gaps; Request is zero and so the
 * default value.
 */
namespace PcapDotNet.Packets.Rpc
{
    /// <summary>
    /// List of all the rpc packet types.
    /// </summary>
    public enum RpcPacketType : byte
    {
        Request = 0x00,
        Ping = 0x01,
        Response = 0x02,
        Fault = 0x03,
        Working = 0x04,
        NoCall = 0x05,
        Reject = 0x06,
        Ack = 0x07,
        /// <summary>
        /// ClCancel, 8, and CoCancel, 0x11, are separate codes for the two cancel packets.
        /// </summary>
        ClCancel = 0x08,
        Fack = 0x09,
        CancelAck = 0x0a,
        Bind = 0x0b,
        BindAck = 0x0c,
        BindNak = 0x0d,
        AlterContext = 0x0e,
        AlterContextResp = 0x0f,
        Shutdown = 0x10,
        CoCancel = 0x11,
        Orphaned = 0x12
    }
}
