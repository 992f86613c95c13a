/*
 * Supplies, through ParseTail and WriteTail, the part of a read-request record header that follows
 * the common fields: here only the target AR UUID.
 */
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IODReadReqHeader (block 0x0009): the common record header, then the target AR UUID and 8
    /// padding bytes.
    /// </summary>
    public class PnioReadReqHeader : PnioRecordHeader
    {
        public PnioReadReqHeader(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        public PnioReadReqHeader()
            : base(CmBlockType.IodReadReqHeader)
        {
            TargetArUuid = new RpcObjectUuid(new byte[16], Endianity.Big);
        }

        public RpcObjectUuid TargetArUuid { get; set; }

        protected override void ParseTail(int offset)
        {
            // offset is where the tail begins within this datagram. The 16 bytes are wrapped
            // big-endian.
            TargetArUuid = new RpcObjectUuid(ReadBytes(offset, 16), Endianity.Big);
        }

        protected override int WriteTail(byte[] buffer, int offset)
        {
            // The returned value is the buffer position just past the UUID.
            return TargetArUuid.Write(buffer, offset, Endianity.Big);
        }
    }
}
