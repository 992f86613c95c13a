/*
 * Parses and writes a control response body: a 4-byte big-endian response max length followed by
 * IOD blocks. The parse keeps one control response, filled from either the control or the
 * application-ready kind with the last one winning, plus one module-diff block. Write emits the
 * length and then the control response only.
 */
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiControlRes : Datagram
    {
        private static class Offset
        {
            public const int RspMaxLength = 0;
            public const int Payload = RspMaxLength + sizeof(uint);
        }

        public RsiControlRes(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Builds an empty response for writing. RspMaxLength is 0 and both blocks are null until
        /// set.
        /// </summary>
        public RsiControlRes() : base(new byte[0], 0, 0)
        {
        }

        public uint RspMaxLength { get; set; }

        private PnioControlRes pnioControlRes;
        private PnioModuleDiffBlockStructure pnioModuleDiffBlock;

        public PnioControlRes PnioControlRes
        {
            get => pnioControlRes;
            set => pnioControlRes = value;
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
                var controlResOffset = Offset.Payload;
                var length = Length;

                // The walk continues while a block header fits. Each block spans BlockLength plus
                // 4 bytes, so BlockLength 20 at offset 4 puts the next block at 28.
                while (controlResOffset + IodBlockHeader.Size <= length)
                {
                    var controlBlockHeader = new IodBlockHeader(Buffer, StartOffset + controlResOffset, IodBlockHeader.Size);
                    // A block longer than the bytes left stops the walk, and blocks read before it
                    // stay set.
                    if ((long)controlBlockHeader.BlockLength + 4 > length - controlResOffset)
                        break;
                    switch ((CmBlockType)controlBlockHeader.BlockType)
                    {
                        // Both control response kinds fill PnioControlRes, so only the last one
                        // read survives.
                        case CmBlockType.IodControlRes:
                            PnioControlRes = new PnioControlRes(Buffer, StartOffset + controlResOffset, controlBlockHeader.BlockLength + 4);
                            break;
                        case CmBlockType.IodApplicationReadyRes:
                            PnioControlRes = new PnioControlRes(Buffer, StartOffset + controlResOffset, controlBlockHeader.BlockLength + 4);
                            break;
                        case CmBlockType.ModuleDiffBlock:
                            PnioModuleDiffBlock = new PnioModuleDiffBlockStructure(Buffer, StartOffset + controlResOffset, controlBlockHeader.BlockLength + 4);
                            break;
                    }

                    controlResOffset += (int)controlBlockHeader.BlockLength + 4;

                }
            }
        }

        /// <summary>
        /// Output is always big-endian, whatever endianity is passed. The return value is
        /// startOffset plus 4 when PnioControlRes is null.
        /// </summary>
        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            var bufferOffset = startOffset;
            buffer.Write(bufferOffset, RspMaxLength, Endianity.Big);
            bufferOffset += 4;
            if (PnioControlRes != null)
            {
                bufferOffset = PnioControlRes.Write(buffer, bufferOffset, Endianity.Big);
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
