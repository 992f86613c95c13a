/*
 * Parses a connect response body: a 4-byte big-endian status word followed by IOD blocks. The
 * constructor reads the status and then walks the blocks with the same bounds checks as the
 * request parser. AR, alarm CR and module-diff blocks are stored as single properties, so a later
 * block of the same type replaces an earlier one. IOCR blocks are collected in a list.
 */
using System.Collections.Generic;
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiConnectRes : Datagram
    {
        private static class Offset
        {
            public const int Status = 0;
            /// <summary>
            /// Blocks start immediately after the 4-byte status word, at offset 4.
            /// </summary>
            public const int Payload = Status + sizeof(uint);
        }

        public RsiConnectRes(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        private void ParseBlocks()
        {
            Status = new RsiStatus(ReadUInt(Offset.Status, Endianity.Big));

            var connectResOffset = Offset.Payload;
            var length = Length;

            PnioIoCrBlockRes = new List<PnioIoCrBlockResStructure>();

            // The walk runs only while a whole block header fits. A block spans BlockLength plus 4
            // bytes, so BlockLength 50 at offset 4 puts the next block at 58.
            while (connectResOffset + IodBlockHeader.Size <= length)
            {
                var header = new IodBlockHeader(Buffer, StartOffset + connectResOffset, IodBlockHeader.Size);
                // A block that claims more bytes than remain ends the parse. Blocks parsed before
                // it are kept, and the sum is compared in 64-bit arithmetic.
                if ((long)header.BlockLength + 4 > length - connectResOffset)
                    break;

                // Any other block type, including request types, is passed over by the advance
                // below.
                switch ((CmBlockType)header.BlockType)
                {
                    case CmBlockType.ArBlockRes:
                        PnioArBlockRes = new PnioArBlockResStructure(Buffer, StartOffset + connectResOffset, (int)header.BlockLength + 4);
                        break;
                    case CmBlockType.IoCrBlockRes:
                        {
                            var pnioIoCrBlockRes = new PnioIoCrBlockResStructure(Buffer, StartOffset + connectResOffset, (int)header.BlockLength + 4);

                            PnioIoCrBlockRes.Add(pnioIoCrBlockRes);
                            break;
                        }
                    case CmBlockType.AlarmCrBlockRes:
                        PnioAlarmCrBlockRes = new PnioAlarmCrBlockResStructure(Buffer, StartOffset + connectResOffset, (int)header.BlockLength + 4);
                        break;
                    case CmBlockType.ModuleDiffBlock:
                        PnioModuleDiffBlock = new PnioModuleDiffBlockStructure(Buffer, StartOffset + connectResOffset, (int)header.BlockLength + 4);
                        break;
                }

                connectResOffset += (int)header.BlockLength + 4;

            }
        }

        /// <summary>
        /// Status has a private setter, so its value only comes from the parsed bytes.
        /// </summary>
        public RsiStatus Status { get; private set; }
        public PnioArBlockResStructure PnioArBlockRes
        {
            get => pnioArBlockRes;
            set => pnioArBlockRes = value;
        }

        /// <summary>
        /// The parser creates this list even when no IOCR block is present, so after parsing it is
        /// empty rather than null.
        /// </summary>
        public List<PnioIoCrBlockResStructure> PnioIoCrBlockRes
        {
            get => pnioIoCrBlockRes;
            set => pnioIoCrBlockRes = value;
        }

        public PnioAlarmCrBlockResStructure PnioAlarmCrBlockRes
        {
            get => pnioAlarmCrBlockRes;
            set => pnioAlarmCrBlockRes = value;
        }

        public PnioModuleDiffBlockStructure PnioModuleDiffBlock
        {
            get => pnioModuleDiffBlock;
            set => pnioModuleDiffBlock = value;
        }

        private PnioArBlockResStructure pnioArBlockRes;
        private List<PnioIoCrBlockResStructure> pnioIoCrBlockRes;
        private PnioAlarmCrBlockResStructure pnioAlarmCrBlockRes;
        private PnioModuleDiffBlockStructure pnioModuleDiffBlock;
        private IodReadResHeader readResHeader;

        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            return startOffset;
        }

    }
}
