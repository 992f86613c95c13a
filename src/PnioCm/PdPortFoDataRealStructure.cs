/*
 * Parses fiber optic port data at construction: two big-endian uints for fiber optic type and
 * cable type, at offsets 8 and 12. When more than a block header's worth of bytes remains after
 * them, it parses one optional sub-block, chosen by that sub-block's type. The outer BlockHeader
 * is parsed on first use and cached, apart from this walk.
 */
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.PnioCm
{
    public class PdPortFoDataRealStructure : Datagram
    {
        private IodBlockHeader blockHeader;

        public PdPortFoDataRealStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseData();
        }

        /// <summary>
        /// IODBlock Header 
        /// </summary>
        public IodBlockHeader BlockHeader
        {
            get
            {
                if (this.blockHeader == null)
                {
                    this.blockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
                }

                return this.blockHeader;
            }
        }

        public FiberOpticTypeEnum FiberOpticType { get; set; }

        public FiberOpticCableTypeEnum FiberOpticCableType { get; set; }

        public FoManufacturerSpecific ManufacturerSpecific { get; set; }

        public FoDiagnosisInfo DiagnosisInfo { get; set; }

        private void ParseData()
        {
            // Parsing starts at 8, after the six-byte header and two unexposed bytes.
            int offsetData = Offset.FiberOpticType;

            this.FiberOpticType = (FiberOpticTypeEnum)this.ReadUInt(offsetData, Endianity.Big);
            offsetData = offsetData + sizeof(uint);

            this.FiberOpticCableType = (FiberOpticCableTypeEnum)this.ReadUInt(offsetData, Endianity.Big);
            offsetData = offsetData + sizeof(uint);

            // Strictly more than six bytes must remain. Example: with Length 16 the remainder is
            // 0, so ManufacturerSpecific and DiagnosisInfo both stay null.
            if ((Length - offsetData) > IodBlockHeader.Size)
            {
                IodBlockHeader newBlockHeader = new IodBlockHeader(Buffer, StartOffset + offsetData, IodBlockHeader.Size);
                // Only the one sub-block at offset 16 is examined. Any other type leaves both
                // properties null.
                switch ((DataBlockType)newBlockHeader.BlockType)
                {
                    case DataBlockType.FOManufacturerSpecific:
                        // offsetData is 16 here, so Length - 16 is every remaining byte of this
                        // structure.
                        this.ManufacturerSpecific = new FoManufacturerSpecific(Buffer, StartOffset + offsetData, Length - 16);
                        break;
                    case DataBlockType.FODiagnosisInfo:
                        this.DiagnosisInfo = new FoDiagnosisInfo(Buffer, StartOffset + offsetData, Length - 16);
                        break;
                    default:
                        break;
                }
            }
        }

        private int GetPadding(int offset)
        {
            return (4 - (offset % 4)) % 4;
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int FiberOpticType = BlockHeader + 8;
            public const int FiberOpticCableType = FiberOpticType + sizeof(uint);
        }
    }
}
