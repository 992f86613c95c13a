/*
 * Adds no fields to the common record header: parsing reads no tail, and writing leaves every byte
 * after RecordDataLength to the base class's zero fill up to 64.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IODWriteReqHeader (block 0x0008): the common record header, then 24 padding bytes.
    /// </summary>
    public class PnioWriteReqHeader : PnioRecordHeader
    {
        public PnioWriteReqHeader(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        public PnioWriteReqHeader()
            : base(CmBlockType.IodWriteReqHeader)
        {
        }

        protected override void ParseTail(int offset)
        {
        }

        protected override int WriteTail(byte[] buffer, int offset)
        {
            return offset;
        }
    }
}
