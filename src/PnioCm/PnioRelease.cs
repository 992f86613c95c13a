/*
 * Keeps the release request or response block found in a PNIO-CM Release body, ignores other block
 * types, and returns each block's end so the walk can go on.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// The body of a PNIO-CM Release call or reply.
    /// </summary>
    public class PnioRelease : PnioCmBody
    {
        public PnioRelease(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length, endianity)
        {
        }

        public PnioReleaseReq ReleaseReq { get; private set; }

        public PnioReleaseRes ReleaseRes { get; private set; }

        protected override int ParseBlock(CmBlockType blockType, int offset, int blockSize, int end)
        {
            // These are two separate checks rather than else-if. A type can match at most one, and
            // a repeated block replaces the earlier one.
            if (blockType == CmBlockType.IodReleaseReq)
                ReleaseReq = new PnioReleaseReq(Buffer, StartOffset + offset, blockSize);
            if (blockType == CmBlockType.IodReleaseRes)
                ReleaseRes = new PnioReleaseRes(Buffer, StartOffset + offset, blockSize);
            return offset + blockSize;
        }
    }
}
