/*
 * Parses an FO diagnosis block on construction. The header is read first, and everything after the
 * first 8 bytes is copied into Data. The first 32-bit big-endian word of that data, with its top
 * bit cleared, becomes PowerBudget, clamped to 0–999.
 */
using System;
using System.Linq;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// FO factory diagnosis optional block.
    /// </summary>
    public class FoDiagnosisInfo : Datagram
    {
        private IodBlockHeader blockHeader = null;

        public FoDiagnosisInfo(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseData();
        }

        public IodBlockHeader BlockHeader { get; set; }

        public byte[] Data { get; set; }
        
        public uint PowerBudget { get; set;  }    

        private void ParseData()
        {
            int offset = 0;

            BlockHeader = new IodBlockHeader(Buffer, StartOffset + offset, IodBlockHeader.Size);
            offset += 8;

            Data = ReadBytes(offset, Length - offset);

            // Example: 0x800003E8 loses its top bit and becomes 0x3E8 = 1000, which is then
            // clamped to 999.
            PowerBudget = ReadUInt(offset, Endianity.Big) & 0x7fffffff;
            PowerBudget = Math.Max(0, Math.Min(999, PowerBudget));
        }
    }
}
