/*
 * Reads an IOD block header, skips two padding bytes after it, and then reads the big-endian slot
 * and subslot numbers.
 */
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiPdPortDataCheck : Datagram
    {
        public RsiPdPortDataCheck(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Builds an empty instance with no parsing, so IodBlockHeader stays null until set.
        /// </summary>
        public RsiPdPortDataCheck() : base(new byte[0], 0, 0)
        {
        }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.Header, IodBlockHeader.Size);
            SlotNumber = ReadUShort(Offset.SlotNumber, Endianity.Big);
            SubslotNumber = ReadUShort(Offset.SubslotNumber, Endianity.Big);
        }

        public IodBlockHeader IodBlockHeader { get; set; }
        public ushort SlotNumber { get; set; }
        public ushort SubslotNumber { get; set; }

        private static class Offset
        {
            public const int Header = 0;
            public const int Padding = Header + IodBlockHeader.Size;
            /// <summary>
            /// The slot number sits two bytes past the end of the header, and the subslot number
            /// two bytes after that.
            /// </summary>
            public const int SlotNumber = Padding + 2;
            public const int SubslotNumber = SlotNumber + 2;
        }
    }
}
