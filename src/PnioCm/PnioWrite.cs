using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// The body of a PNIO-CM Write call (write request headers, each followed by its record data
    /// padded to four bytes) or reply (write response headers).
    /// </summary>
    public class PnioWrite : PnioCmBody
    {
        public PnioWrite(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length, endianity)
        {
        }

        public Dictionary<PnioWriteReqHeader, byte[]> WriteReqHeaders { get; } = new Dictionary<PnioWriteReqHeader, byte[]>();

        public List<PnioWriteResHeader> PnioWriteRes { get; } = new List<PnioWriteResHeader>();

        protected override int ParseBlock(CmBlockType blockType, int offset, int blockSize, int end)
        {
            int start = StartOffset + offset;
            offset += blockSize;
            if (blockType == CmBlockType.IodWriteResHeader)
                PnioWriteRes.Add(new PnioWriteResHeader(Buffer, start, blockSize));
            if (blockType == CmBlockType.IodWriteReqHeader)
            {
                var header = new PnioWriteReqHeader(Buffer, start, blockSize);
                byte[] record = new byte[0];
                // The header of a multiple write (slot or subslot 0xFFFF) is followed by the
                // headers of its records, not by data.
                if (header.SlotNumber != ushort.MaxValue && header.SubslotNumber != ushort.MaxValue)
                {
                    record = ReadRecordData(ref offset, header.RecordDataLength, end);
                    if (record == null)
                        return end;
                    offset += (4 - record.Length % 4) % 4;
                }
                WriteReqHeaders[header] = record;
            }
            return offset;
        }
    }
}
