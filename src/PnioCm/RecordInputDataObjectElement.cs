/*
 * Parses an input data object record when it is constructed. A fixed-size block header comes
 * first, followed by IOCS, IOPS and data, each after its own length. Only the header has a fixed
 * offset, so each later position is the sum of the lengths read before it.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Record input data object element (index 0x8028, block 0x0015): block header, LengthIOCS and
    /// the IOCS, LengthIOPS and the IOPS, LengthData and the input data.
    /// </summary>
    public class RecordInputDataObjectElement : Datagram
    {
        public RecordInputDataObjectElement(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader BlockHeader { get; private set; }

        public byte[] Iocs { get; private set; }

        public byte[] Iops { get; private set; }

        public byte[] Data { get; private set; }

        private void ParseBlocks()
        {
            // Only the header is given an absolute position, with StartOffset added. The reads
            // below pass offsets relative to the element.
            BlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            int offset = Offset.LengthIocs;
            byte lengthIocs = ReadByte(offset);
            offset += sizeof(byte);
            Iocs = ReadBytes(offset, lengthIocs);
            offset += lengthIocs;
            byte lengthIops = ReadByte(offset);
            offset += sizeof(byte);
            Iops = ReadBytes(offset, lengthIops);
            offset += lengthIops;
            // With a one-byte IOCS and a one-byte IOPS, this big-endian length sits at
            // IodBlockHeader.Size + 4.
            ushort lengthData = ReadUShort(offset, Endianity.Big);
            offset += sizeof(ushort);
            Data = ReadBytes(offset, lengthData);
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int LengthIocs = BlockHeader + IodBlockHeader.Size;
        }
    }
}
