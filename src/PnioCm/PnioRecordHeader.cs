using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// The common start of the 64-byte record headers (read request, write request, write response):
    /// block header, SeqNumber, ARUUID, API, slot, subslot, 2 padding bytes, index and
    /// RecordDataLength. What follows differs by header and is read and written by the subclasses.
    /// </summary>
    public abstract class PnioRecordHeader : Datagram
    {
        public const int Size = 64;

        protected PnioRecordHeader(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Empty header of the given block type for building a request; the AR UUIDs are zero.
        /// </summary>
        protected PnioRecordHeader(CmBlockType blockType)
            : base(new byte[0], 0, 0)
        {
            IodBlockHeader = new IodBlockHeader((ushort)blockType, Size - 4, 1, 0);
            ArUuid = new RpcObjectUuid(new byte[16], Endianity.Big);
        }

        public IodBlockHeader IodBlockHeader { get; set; }

        public ushort SeqNumber { get; set; }

        public RpcObjectUuid ArUuid { get; set; }

        public uint Api { get; set; }

        public ushort SlotNumber { get; set; }

        public ushort SubslotNumber { get; set; }

        public ushort Index { get; set; }

        public uint RecordDataLength { get; set; }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            SeqNumber = ReadUShort(Offset.SeqNumber, Endianity.Big);
            ArUuid = new RpcObjectUuid(ReadBytes(Offset.ArUuid, 16), Endianity.Big);
            Api = ReadUInt(Offset.Api, Endianity.Big);
            SlotNumber = ReadUShort(Offset.SlotNumber, Endianity.Big);
            SubslotNumber = ReadUShort(Offset.SubslotNumber, Endianity.Big);
            Index = ReadUShort(Offset.Index, Endianity.Big);
            RecordDataLength = ReadUInt(Offset.RecordDataLength, Endianity.Big);
            ParseTail(Offset.Tail);
        }

        /// <summary>
        /// Reads what follows RecordDataLength, from the given offset in this header.
        /// </summary>
        protected abstract void ParseTail(int offset);

        /// <summary>
        /// Writes what follows RecordDataLength and returns the next offset; the rest of the 64 bytes is zeroed.
        /// </summary>
        protected abstract int WriteTail(byte[] buffer, int offset);

        /// <summary>
        /// Writes the 64-byte header, big-endian whatever the endianity argument says.
        /// </summary>
        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            int b = IodBlockHeader.Write(buffer, offset, Endianity.Big);
            buffer.Write(ref b, SeqNumber, Endianity.Big);
            b = ArUuid.Write(buffer, b, Endianity.Big);
            buffer.Write(ref b, Api, Endianity.Big);
            buffer.Write(ref b, SlotNumber, Endianity.Big);
            buffer.Write(ref b, SubslotNumber, Endianity.Big);
            buffer.Write(ref b, (ushort)0, Endianity.Big);
            buffer.Write(ref b, Index, Endianity.Big);
            buffer.Write(ref b, RecordDataLength, Endianity.Big);
            b = WriteTail(buffer, b);
            while (b < offset + Size)
                buffer.Write(ref b, (byte)0);
            return b;
        }

        private static class Offset
        {
            public const int SeqNumber = IodBlockHeader.Size;
            public const int ArUuid = SeqNumber + sizeof(ushort);
            public const int Api = ArUuid + 16;
            public const int SlotNumber = Api + sizeof(uint);
            public const int SubslotNumber = SlotNumber + sizeof(ushort);
            public const int Index = SubslotNumber + 2 * sizeof(ushort);
            public const int RecordDataLength = Index + sizeof(ushort);
            public const int Tail = RecordDataLength + sizeof(uint);
        }
    }
}
