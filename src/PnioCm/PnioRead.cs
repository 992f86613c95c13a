namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// The body of a PNIO-CM Read call (read request header) or reply (read response header and
    /// the record data that follows it).
    /// </summary>
    public class PnioRead : PnioCmBody
    {
        public PnioRead(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length, endianity)
        {
        }

        public PnioReadReqHeader ReadReqHeader { get; private set; }

        public IodReadResHeader ReadResHeader { get; private set; }

        public byte[] RecordData { get; private set; }

        protected override int ParseBlock(CmBlockType blockType, int offset, int blockSize, int end)
        {
            int start = StartOffset + offset;
            offset += blockSize;
            if (blockType == CmBlockType.IodReadReqHeader)
                ReadReqHeader = new PnioReadReqHeader(Buffer, start, blockSize);
            if (blockType == CmBlockType.IodReadResHeader)
            {
                ReadResHeader = new IodReadResHeader(Buffer, start, blockSize);
                RecordData = ReadRecordData(ref offset, ReadResHeader.RecordDataLength, end);
            }
            return offset;
        }
    }

    /// <summary>
    /// The body of a PNIO-CM implicit read (OpNum ReadImplicit), laid out as an explicit read.
    /// </summary>
    public class PnioImplicitReadResponse : PnioRead
    {
        public PnioImplicitReadResponse(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length, endianity)
        {
        }
    }
}
