/*
 * Parses an FO manufacturer-specific block on construction by walking a local offset. After 6
 * header bytes come the one-byte VendorIdHigh and VendorIdLow, then a big-endian 16-bit
 * VendorBlockType. The offset then skips 4 bytes, so Data starts at byte 12. PowerBudget is the
 * first 32-bit big-endian word of Data with its top bit cleared, clamped to 0–999.
 */
using System;
using System.Linq;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// FO manufacturer specific optional block.
    /// </summary>
    public class FoManufacturerSpecific : Datagram
    {
        private IodBlockHeader blockHeader = null;

        public FoManufacturerSpecific(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseData();
        }

        public IodBlockHeader BlockHeader { get; set; }

        public int VendorIdHigh { get; set;  }

        public int VendorIdLow { get; set; }

        public int VendorBlockType { get; set; }

        public byte[] Data { get; set; }

        public uint PowerBudget { get; set;  }
        
        private void ParseData()
        {
            int offset = 0;

            BlockHeader = new IodBlockHeader(Buffer, StartOffset + offset, IodBlockHeader.Size);
            offset = offset + 6;

            VendorIdHigh = ReadBytes(offset, 1).First();
            offset = offset + 1;

            VendorIdLow = ReadBytes(offset, 1).First();
            offset = offset + 1;

            VendorBlockType = ReadUShort(offset, Endianity.Big);
            // Advances by 4 although only 2 bytes were read, so the 2 bytes after the block type
            // are stepped over.
            offset = offset + 4;

            Data = ReadBytes(offset, Length - offset);

            // Example: a word of 0x00000064 gives 100, which is within range and kept as is.
            PowerBudget = ReadUInt(offset, Endianity.Big) & 0x7fffffff;
            PowerBudget = Math.Max(0, Math.Min(999, PowerBudget));
        }
    }
}
