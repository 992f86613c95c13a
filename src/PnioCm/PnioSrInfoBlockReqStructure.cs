/*
 * Reads or builds the fixed-size SRInfoBlock: the header, a 2-byte hold factor and 4-byte
 * properties, all big-endian.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// SRInfoBlock (0x010A): RedundancyDataHoldFactor and SRProperties.
    /// </summary>
    public class PnioSrInfoBlockReqStructure : Datagram
    {
        public PnioSrInfoBlockReqStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public PnioSrInfoBlockReqStructure()
            : base(new byte[0], 0, 0)
        {
            // The fixed length 8 is set here, unlike blocks whose Write measures it, because this
            // block's content never changes size.
            IodBlockHeader = new IodBlockHeader((ushort)CmBlockType.SrInfoBlock, 8, 1, 0);
        }

        public IodBlockHeader IodBlockHeader { get; set; }

        public ushort RedundancyDataHoldFactor { get; set; }

        public uint SrProperties { get; set; }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            RedundancyDataHoldFactor = ReadUShort(Offset.RedundancyDataHoldFactor, Endianity.Big);
            SrProperties = ReadUInt(Offset.SrProperties, Endianity.Big);
        }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            // The endianity argument is ignored. The header's Write returns where the body begins.
            int b = IodBlockHeader.Write(buffer, offset, Endianity.Big);
            buffer.Write(ref b, RedundancyDataHoldFactor, Endianity.Big);
            buffer.Write(ref b, SrProperties, Endianity.Big);
            return b;
        }

        private static class Offset
        {
            public const int RedundancyDataHoldFactor = IodBlockHeader.Size;
            /// <summary>
            /// SrProperties follows the 2-byte hold factor directly, with no padding between them.
            /// </summary>
            public const int SrProperties = RedundancyDataHoldFactor + sizeof(ushort);
        }
    }
}
