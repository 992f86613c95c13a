/*
 * Collects the blocks of a PNIO-CM Connect body into typed properties as the base class walks them
 * one at a time. For each block the base passes its type, its offset within the body and its size.
 * ParseBlock wraps that block's bytes in the matching structure and returns where the next block
 * starts. Types that may repeat go into lists. The other types go into single properties, where a
 * later block of the same type replaces an earlier one.
 */
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// The body of a PNIO-CM Connect call (AR, IOCRs, expected submodules, alarm CR, SR info) or
    /// reply (AR, IOCR and alarm CR responses, module diff).
    /// </summary>
    public class PnioConnect : PnioCmBody
    {
        public PnioConnect(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length, endianity)
        {
        }

        public PnioArBlockReqStructure ArReqHeader { get; private set; }

        public List<PnioIoCrBlockReqStructure> PnioIoCrBlockReq { get; } = new List<PnioIoCrBlockReqStructure>();

        public List<PnioExpSubmoduleBlockReqStructure> PnioExpSubmodulesReq { get; } = new List<PnioExpSubmoduleBlockReqStructure>();

        public PnioAlarmCrBlockReqStructure PnioAlarmCrBlockReq { get; private set; }

        public PnioSrInfoBlockReqStructure PnioSrInfoBlockReq { get; private set; }

        public PnioArBlockResStructure PnioArBlockRes { get; private set; }

        public List<PnioIoCrBlockResStructure> PnioIoCrBlockRes { get; } = new List<PnioIoCrBlockResStructure>();

        public PnioAlarmCrBlockResStructure PnioAlarmCrBlockRes { get; private set; }

        public PnioModuleDiffBlockStructure PnioModuleDiffBlock { get; private set; }

        protected override int ParseBlock(CmBlockType blockType, int offset, int blockSize, int end)
        {
            // The structures take absolute buffer positions, while offset is relative to the body.
            // For example, a body at buffer position 100 with a block at body offset 20 gives
            // start 120.
            int start = StartOffset + offset;
            switch (blockType)
            {
                // Each structure receives blockSize as its length and reads its own block header
                // from start, so blockSize must cover the header as well as the body.
                case CmBlockType.ArBlockReq:
                    ArReqHeader = new PnioArBlockReqStructure(Buffer, start, blockSize);
                    break;
                case CmBlockType.IoCrBlockReq:
                    PnioIoCrBlockReq.Add(new PnioIoCrBlockReqStructure(Buffer, start, blockSize));
                    break;
                case CmBlockType.ExpectedSubmoduleBlockReq:
                    PnioExpSubmodulesReq.Add(new PnioExpSubmoduleBlockReqStructure(Buffer, start, blockSize));
                    break;
                case CmBlockType.AlarmCrBlockReq:
                    PnioAlarmCrBlockReq = new PnioAlarmCrBlockReqStructure(Buffer, start, blockSize);
                    break;
                case CmBlockType.SrInfoBlock:
                    PnioSrInfoBlockReq = new PnioSrInfoBlockReqStructure(Buffer, start, blockSize);
                    break;
                case CmBlockType.ArBlockRes:
                    PnioArBlockRes = new PnioArBlockResStructure(Buffer, start, blockSize);
                    break;
                case CmBlockType.IoCrBlockRes:
                    PnioIoCrBlockRes.Add(new PnioIoCrBlockResStructure(Buffer, start, blockSize));
                    break;
                case CmBlockType.AlarmCrBlockRes:
                    PnioAlarmCrBlockRes = new PnioAlarmCrBlockResStructure(Buffer, start, blockSize);
                    break;
                case CmBlockType.ModuleDiffBlock:
                    PnioModuleDiffBlock = new PnioModuleDiffBlockStructure(Buffer, start, blockSize);
                    break;
            }
            // The next block begins right after this one whatever its type, so a block type
            // without a case is stepped over and the walk goes on.
            return offset + blockSize;
        }
    }
}
