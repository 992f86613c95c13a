/*
 * Picks the control request or response block and any module-diff block out of a PNIO-CM Control
 * body as the base class walks its blocks, returning each block's end so the walk can continue.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// The body of a PNIO-CM Control call or reply (control or application-ready block, module diff).
    /// </summary>
    public class PnioControl : PnioCmBody
    {
        public PnioControl(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length, endianity)
        {
        }

        public PnioControlReq PnioControlReq { get; private set; }

        public PnioControlRes PnioControlRes { get; private set; }

        public PnioModuleDiffBlockStructure PnioModuleDiffBlock { get; private set; }

        protected override int ParseBlock(CmBlockType blockType, int offset, int blockSize, int end)
        {
            int start = StartOffset + offset;
            switch (blockType)
            {
                // Control and application-ready requests share one layout, so both fill
                // PnioControlReq. A body carrying both keeps only the later one, and the same
                // holds for the responses below.
                case CmBlockType.IodControlReq:
                case CmBlockType.IodApplicationReadyReq:
                    PnioControlReq = new PnioControlReq(Buffer, start, blockSize);
                    break;
                case CmBlockType.IodControlRes:
                case CmBlockType.IodApplicationReadyRes:
                    PnioControlRes = new PnioControlRes(Buffer, start, blockSize);
                    break;
                case CmBlockType.ModuleDiffBlock:
                    PnioModuleDiffBlock = new PnioModuleDiffBlockStructure(Buffer, start, blockSize);
                    break;
            }
            // Types without a case fall through to here and are skipped by their size.
            return offset + blockSize;
        }
    }
}
