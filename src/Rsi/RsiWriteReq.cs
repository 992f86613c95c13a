/*
 * Parses and writes an RSI write request: a big-endian maximum response length followed by
 * write-request header blocks, each optionally followed by its record data. Parsing walks the
 * blocks after the first four bytes. It stores every write header with its record bytes and skips
 * other block types by their declared length plus 4. Write emits the length, then each header and
 * record, padding records to four bytes except after the last entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiWriteReq : Datagram
    {
        public RsiWriteReq(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        /// <summary>
        /// Leaves PnioWriteReq null, so it must be assigned before Write, which enumerates it.
        /// </summary>
        public RsiWriteReq() : base(new byte[0], 0, 0)
        {
            
        }

        public uint RspMaxLength { get; set; }

        private static class Offset
        {
            public const int RspMaxLength = 0;
            public const int Payload = RspMaxLength + 4;
        }

        public Dictionary<PnioWriteReqHeader, byte[]> PnioWriteReq
        {
            get { return this.pnioWriteReq; }
            set { this.pnioWriteReq = value; }
        }

        private Dictionary<PnioWriteReqHeader, byte[]> pnioWriteReq;

        private void ParseBlocks()
        {
            this.RspMaxLength = ReadUInt(Offset.RspMaxLength, Endianity.Big);
            var i = Offset.Payload;
            var length = this.Length;
            this.PnioWriteReq = new Dictionary<PnioWriteReqHeader, byte[]>();
            // The walk ends when fewer bytes remain than a block header needs, when fewer than 64
            // bytes remain for a write header, or when its record data is truncated. The entries
            // stored so far are kept.
            while (i + IodBlockHeader.Size <= length)
            {
                var blockHeader = new IodBlockHeader(this.Buffer, StartOffset + i, IodBlockHeader.Size);
                if ((ushort)CmBlockType.IodWriteReqHeader == blockHeader.BlockType)
                {
                    if (i + 64 > length)
                    {
                        break;
                    }

                    var writeReqHeader = new PnioWriteReqHeader(Buffer, StartOffset + i, blockHeader.BlockLength + 4);
                    // A write header always advances the position by 64 bytes here, whatever its
                    // block length says.
                    i += 64;
                    var record = new byte[]{};
                    // Headers with zero record length, or with a slot or subslot of 0xFFFF, are
                    // stored with an empty record, and no data is consumed after them.
                    if (writeReqHeader.RecordDataLength != 0 && writeReqHeader.SlotNumber != UInt16.MaxValue && writeReqHeader.SubslotNumber != UInt16.MaxValue)
                    {
                        if ((long)writeReqHeader.RecordDataLength > length - i)
                        {
                            break;
                        }

                        record = this.ReadBytes(i, (int)writeReqHeader.RecordDataLength);
                        i += (int) writeReqHeader.RecordDataLength;
                        // Padding is measured from this datagram's start. Example: a 5-byte record
                        // after the 4-byte prefix and a 64-byte header ends at 73, so 3 padding
                        // bytes bring i to 76.
                        var padding = this.GetPadding(i);
                        i += padding; 
                    }

                    // The indexer overwrites an entry whose key compares equal, so such duplicates
                    // keep only the last record.
                    this.PnioWriteReq[writeReqHeader] = record;
                }
                else
                {
                    i += blockHeader.BlockLength + 4;
                }
            }
        }

        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            var offset = startOffset;

            // RspMaxLength and the headers are written big-endian whatever endianity is passed.
            buffer.Write(offset, this.RspMaxLength, Endianity.Big);
            offset += 4;

            foreach (var record in this.PnioWriteReq)
            {
                offset = record.Key.Write(buffer, offset, Endianity.Big);
                var curLength = record.Value.Length;
                foreach (var data in record.Value)
                {
                    buffer.Write(offset, data);
                    offset += 1;
                }

                // Pads each record to a multiple of 4 based on its own length, so a 5-byte record
                // gets 3 zero bytes. This is skipped for the entry that LastOrDefault returns.
                while (curLength % 4 != 0 && this.PnioWriteReq.LastOrDefault().Key != record.Key)
                {
                    buffer.Write(offset, (byte)0x00);
                    curLength += 1;
                    offset += 1;
                }
            }

            return offset;
        }

        private int GetPadding(int offset)
        {
            return (4 - offset % 4) % 4;
        }
    }
}
