/*
 * Parses an RSI write response: a four-byte big-endian status followed by a sequence of blocks,
 * from which only write-response headers are kept, in order.
 */
using System;
using System.Collections.Generic;
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiWriteRes : Datagram
    {
        private Dictionary<PnioWriteReqHeader, byte[]> pnioWriteReq;
        private List<PnioWriteResHeader> pnioWriteRes;

        private static class Offset
        {
            public const int Status = 0;
            public const int Payload = Status + 4;
        }

        public RsiWriteRes(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        public RsiStatus Status { get; private set; }

        public List<PnioWriteResHeader> PnioWriteRes
        {
            get { return this.pnioWriteRes; }
            set { this.pnioWriteRes = value; }
        }

        private void ParseBlocks()
        {
            this.Status = new RsiStatus(this.ReadUInt(Offset.Status, Endianity.Big));
            var i = Offset.Payload;
            var length = this.Length;
            this.PnioWriteRes = new List<PnioWriteResHeader>();
            // Blocks of other types are skipped by their declared length plus 4. A write-response
            // header that would run past the end stops the walk, keeping the headers already
            // collected.
            while (i + IodBlockHeader.Size <= length)
            {
                var blockHeader = new IodBlockHeader(this.Buffer, StartOffset + i, IodBlockHeader.Size);

                if ((ushort)CmBlockType.IodWriteResHeader == blockHeader.BlockType)
                {
                    // Example: with 40 bytes in total and a block at offset 4 declaring length 32,
                    // 4 + 32 + 4 = 40 fits exactly.
                    if (i + blockHeader.BlockLength + 4 > length)
                    {
                        break;
                    }

                    var writeResHeader = new PnioWriteResHeader(this.Buffer, StartOffset + i, blockHeader.BlockLength + 4);
                    i = i + blockHeader.BlockLength + 4;
                    this.PnioWriteRes.Add(writeResHeader);
                }
                else
                {
                    i = i + blockHeader.BlockLength + 4;
                }
            }
        }
    }
}
