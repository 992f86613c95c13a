namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// The body of a PNIO-CM RPC call or reply: ArgsMaximum (request) or PNIO status (response),
    /// ArgsLength and the array header, all in the RPC header's byte order, then big-endian blocks
    /// up to the end of ArgsLength. Whether it is a request or a response is not known here, so
    /// the first word is read both as ArgsMaximum and as Status, and each subclass takes the
    /// blocks it meets.
    /// </summary>
    public abstract class PnioCmBody : Datagram
    {
        protected PnioCmBody(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length)
        {
            ParseBlocks(endianity);
        }

        public uint ArgsMaximum { get; private set; }

        public PnioCmStatus Status { get; private set; }

        public uint ArgsLength { get; private set; }

        public PnioCmArray Array { get; private set; }

        private void ParseBlocks(Endianity endianity)
        {
            ArgsMaximum = ReadUInt(Offset.ArgsMaximum, endianity);
            Status = new PnioCmStatus(ArgsMaximum);
            ArgsLength = ReadUInt(Offset.ArgsLength, endianity);
            Array = new PnioCmArray(ReadInt(Offset.MaximumCount, endianity), ReadInt(Offset.ArrayOffset, endianity), ReadInt(Offset.ActualCount, endianity));

            // Blocks end with ArgsLength, or with the body where it is shorter; a block that runs
            // past that end stops the parse.
            int end = (int)System.Math.Min(Length, Offset.Blocks + (long)ArgsLength);
            int offset = Offset.Blocks;
            while (offset + IodBlockHeader.Size <= end)
            {
                var header = new IodBlockHeader(Buffer, StartOffset + offset, IodBlockHeader.Size);
                int blockSize = header.BlockLength + 4;
                if (blockSize > end - offset)
                    break;
                offset = ParseBlock((CmBlockType)header.BlockType, offset, blockSize, end);
            }
        }

        /// <summary>
        /// Takes the block at <paramref name="offset"/> (relative to the body) and returns where the
        /// next block starts, or <paramref name="end"/> to stop.
        /// </summary>
        protected abstract int ParseBlock(CmBlockType blockType, int offset, int blockSize, int end);

        /// <summary>
        /// Record data of the given length after a block, or null (and the parse stops) where it runs past the end.
        /// </summary>
        protected byte[] ReadRecordData(ref int offset, uint recordDataLength, int end)
        {
            if (recordDataLength > end - offset)
            {
                offset = end;
                return null;
            }
            byte[] data = ReadBytes(offset, (int)recordDataLength);
            offset += (int)recordDataLength;
            return data;
        }

        private static class Offset
        {
            public const int ArgsMaximum = 0;
            public const int ArgsLength = ArgsMaximum + sizeof(uint);
            public const int MaximumCount = ArgsLength + sizeof(uint);
            public const int ArrayOffset = MaximumCount + sizeof(uint);
            public const int ActualCount = ArrayOffset + sizeof(uint);
            public const int Blocks = ActualCount + sizeof(uint);
        }
    }
}
