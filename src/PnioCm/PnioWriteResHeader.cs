/*
 * Supplies the part of a write-response record header after the common fields: two additional
 * values and the PNIO status. These are read and written big-endian through ParseTail and
 * WriteTail.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IODWriteResHeader (block 0x8008): the common record header, then AdditionalValue1,
    /// AdditionalValue2, the PNIO status of the write and 16 padding bytes.
    /// </summary>
    public class PnioWriteResHeader : PnioRecordHeader
    {
        public PnioWriteResHeader(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        public PnioWriteResHeader()
            : base(CmBlockType.IodWriteResHeader)
        {
            // A status of 0 is set so that a header built from scratch can be written without
            // assigning PnioStatus first.
            PnioStatus = new PnioCmStatus(0);
        }

        public ushort AdditionalValue1 { get; set; }

        public ushort AdditionalValue2 { get; set; }

        public PnioCmStatus PnioStatus { get; set; }

        protected override void ParseTail(int offset)
        {
            AdditionalValue1 = ReadUShort(offset, Endianity.Big);
            AdditionalValue2 = ReadUShort(offset + 2, Endianity.Big);
            // The status is the 4 bytes after the two 2-byte values, at tail offset 4.
            PnioStatus = new PnioCmStatus(ReadUInt(offset + 4, Endianity.Big));
        }

        protected override int WriteTail(byte[] buffer, int offset)
        {
            // offset is an int passed by value, so advancing it here leaves the caller's variable
            // alone. The returned value tells the caller where the tail ended.
            buffer.Write(ref offset, AdditionalValue1, Endianity.Big);
            buffer.Write(ref offset, AdditionalValue2, Endianity.Big);
            buffer.Write(ref offset, PnioStatus.Status, Endianity.Big);
            return offset;
        }
    }
}
