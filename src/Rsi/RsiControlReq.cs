/*
 * Parses and writes a control request body: a 4-byte big-endian response max length followed by
 * IOD blocks. Parsing keeps one control block and one module-diff block. Both control kinds go
 * into the same property, so the last one seen wins. Write emits the length and then the control
 * block only.
 */
using System;
using System.Collections.Generic;
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiControlReq : Datagram
    {
        private static class Offset
        {
            public const int RspMaxLength = 0;
            public const int Payload = RspMaxLength + sizeof(uint);
        }

        public RsiControlReq(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Builds an empty request for writing. RspMaxLength is 0 and both blocks are null until
        /// set.
        /// </summary>
        public RsiControlReq() : base(new byte[0], 0, 0)
        {
        }

        public uint RspMaxLength { get; set; }

        private List<PnioReadReqHeader> pnioReadReq;
        private PnioControlReq pnioControlReq;
        private PnioModuleDiffBlockStructure pnioModuleDiffBlock;

        public PnioControlReq PnioControlReq
        {
            get => pnioControlReq;
            set => pnioControlReq = value;
        }

        public PnioModuleDiffBlockStructure PnioModuleDiffBlock
        {
            get => pnioModuleDiffBlock;
            set => pnioModuleDiffBlock = value;
        }

        private void ParseBlocks()
        {
            RspMaxLength = ReadUInt(Offset.RspMaxLength, Endianity.Big);
            {
                var controlReqOffset = Offset.Payload;
                var length = Length;

                // The walk continues while a block header fits. Each block spans BlockLength plus
                // 4 bytes; for example, a first block at offset 4 with BlockLength 28 ends at 36.
                while (controlReqOffset + IodBlockHeader.Size <= length)
                {
                    var controlBlockHeader = new IodBlockHeader(Buffer, StartOffset + controlReqOffset, IodBlockHeader.Size);
                    // A truncated block stops the walk, and blocks parsed before it are kept.
                    if ((long)controlBlockHeader.BlockLength + 4 > length - controlReqOffset)
                        break;
                    switch ((CmBlockType)controlBlockHeader.BlockType)
                    {
                        // The control and application-ready kinds both land in PnioControlReq, so
                        // a later one replaces an earlier one.
                        case CmBlockType.IodControlReq:
                            PnioControlReq = new PnioControlReq(Buffer, StartOffset + controlReqOffset, controlBlockHeader.BlockLength + 4);
                            break;
                        case CmBlockType.IodApplicationReadyReq:
                            PnioControlReq = new PnioControlReq(Buffer, StartOffset + controlReqOffset, controlBlockHeader.BlockLength + 4);
                            break;
                        case CmBlockType.ModuleDiffBlock:
                            PnioModuleDiffBlock = new PnioModuleDiffBlockStructure(Buffer, StartOffset + controlReqOffset, controlBlockHeader.BlockLength + 4);
                            break;
                    }

                    controlReqOffset += (int)controlBlockHeader.BlockLength + 4;

                }
            }
        }

        /// <summary>
        /// Output is always big-endian, whatever endianity is passed. The return value is the
        /// offset past the control block, or startOffset plus 4 when that block is null.
        /// </summary>
        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            var bufferOffset = startOffset;
            buffer.Write(bufferOffset, RspMaxLength, Endianity.Big);
            bufferOffset += 4;
            if (PnioControlReq != null)
            {
                bufferOffset = PnioControlReq.Write(buffer, bufferOffset, Endianity.Big);
            }

            return bufferOffset;
        }

        private int GetPadding(int offset)
        {
            var bodyPadding = offset % 4;
            return (4 - bodyPadding) % 4;
        }
    }
}
