/*
 * Parses an output data object record when it is constructed. The substitute flag and all three
 * lengths sit at fixed offsets right after the block header, so they are read first. The IOCS, the
 * data and the IOPS then follow back to back from Offset.Iocs, in that order, so where the IOPS
 * starts depends on both of the other lengths.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Record output data object element (index 0x8029, block 0x0016): block header, substitute
    /// active flag, LengthIOCS, LengthIOPS, LengthData, then the IOCS, the output data and the IOPS.
    /// </summary>
    public class RecordOutputDataObjectElement : Datagram
    {
        public RecordOutputDataObjectElement(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader BlockHeader { get; private set; }

        public ushort SubstituteActiveFlag { get; private set; }

        public byte[] Iocs { get; private set; }

        public byte[] Data { get; private set; }

        public byte[] Iops { get; private set; }

        private void ParseBlocks()
        {
            BlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            SubstituteActiveFlag = ReadUShort(Offset.SubstituteActiveFlag, Endianity.Big);
            byte lengthIocs = ReadByte(Offset.LengthIocs);
            byte lengthIops = ReadByte(Offset.LengthIops);
            ushort lengthData = ReadUShort(Offset.LengthData, Endianity.Big);
            // Offset.Iocs is the header size + 6: two bytes of flag, one byte each for the IOCS
            // and IOPS lengths, and two for the data length.
            int offset = Offset.Iocs;
            Iocs = ReadBytes(offset, lengthIocs);
            offset += lengthIocs;
            Data = ReadBytes(offset, lengthData);
            offset += lengthData;
            // With lengthIocs 1 and lengthData 4, the IOPS starts at Offset.Iocs + 5.
            Iops = ReadBytes(offset, lengthIops);
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int SubstituteActiveFlag = BlockHeader + IodBlockHeader.Size;
            public const int LengthIocs = SubstituteActiveFlag + sizeof(ushort);
            public const int LengthIops = LengthIocs + sizeof(byte);
            public const int LengthData = LengthIops + sizeof(byte);
            public const int Iocs = LengthData + sizeof(ushort);
        }
    }
}
