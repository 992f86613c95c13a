/*
 * Reads the three 2-byte fields of an IOCRBlockRes at fixed offsets after the block header, once,
 * in the constructor. The properties stay read-only afterwards.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IOCRBlockRes (0x8102): IOCRType, IOCRReference and the frame id the device chose.
    /// </summary>
    public class PnioIoCrBlockResStructure : Datagram
    {
        public PnioIoCrBlockResStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader IodBlockHeader { get; private set; }

        public ushort IoCrType { get; private set; }

        public ushort IoCrReference { get; private set; }

        public ushort FrameId { get; private set; }

        private void ParseBlocks()
        {
            // The header is read at the block's absolute start. The fields use offsets within the
            // block.
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            IoCrType = ReadUShort(Offset.IoCrType, Endianity.Big);
            IoCrReference = ReadUShort(Offset.IoCrReference, Endianity.Big);
            FrameId = ReadUShort(Offset.FrameId, Endianity.Big);
        }

        /// <summary>
        /// Each field follows the previous one directly, starting right after the block header.
        /// </summary>
        private static class Offset
        {
            public const int IoCrType = IodBlockHeader.Size;
            public const int IoCrReference = IoCrType + sizeof(ushort);
            public const int FrameId = IoCrReference + sizeof(ushort);
        }
    }
}
