/*
 * Parses a multiple-block container: a block header, then API, slot and subslot, then a run of
 * sub-blocks, each opened by its own IodBlockHeader. ParseBlocks walks the sub-blocks at
 * construction and stores each recognized one in its property. Each stored block is a datagram
 * over the same buffer, sized BlockLength + 4. The outer BlockHeader is parsed on first use and
 * cached, and ParseBlocks uses it to bound the walk. API, slot and subslot are read from the
 * buffer on every access.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class MultipleBlockDataStructure : Datagram
    {
        private IodBlockHeader blockHeader;
        private PdPortDataRealStructure pdPortDataRealStructure;
        private PdInterfaceMrpDataRealStructure pdInterfaceMrpDataReal;
        private PdInterfaceDataRealStructure pdInterfaceDataReal;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipleBlockDataStructure"/> class.
        /// </summary>
        /// <param name="buffer">The buffer the datagram will read from.</param>
        /// <param name="offset">The offset in the buffer the datagram will start reading from.</param>
        /// <param name="length">The length in bytes the datagram can read from the buffer.</param>
        public MultipleBlockDataStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// IODBlock Header 
        /// </summary>
        public IodBlockHeader BlockHeader
        {
            get
            {
                // The header is parsed once, on first access, and the same instance is reused
                // after that.
                if (this.blockHeader == null)
                {
                    this.blockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
                }

                return this.blockHeader;
            }
        } 
       
        /// <summary>
        /// API
        /// </summary>
        public uint Api { get { return ReadUInt(Offset.Api, Endianity.Big); } }

        /// <summary>
        /// SlotNumber
        /// </summary>
        public int SlotNumber { get { return this.ReadUShort(Offset.SlotNumber, Endianity.Big); } }

        /// <summary>
        /// Subslot Number
        /// </summary>
        public int SubslotNumber { get { return this.ReadUShort(Offset.SubslotNumber, Endianity.Big); } }

        /// <summary>
        /// PDPortDataReal Structure
        /// </summary>
        public PdPortDataRealStructure PdPortDataRealStructure { get; private set; }

        /// <summary>
        /// PDPortStatisticStructure
        /// </summary>
        public PdPortStatisticStructure PdPortStatisticStructure { get; private set; }

        /// <summary>
        /// PDPortFODataReal Structure
        /// </summary>
        public PdPortFoDataRealStructure PdPortFoDataRealStructure { get; private set; }

        /// <summary>
        /// PdInterfaceMrpDataReal Structure
        /// </summary>
        public PdInterfaceMrpDataRealStructure PdInterfaceMrpDataReal { get; private set; }

        /// <summary>
        /// PdInterfaceDataReal Structure
        /// </summary>
        public PdInterfaceDataRealStructure PdInterfaceDataReal { get; private set; }

        private void ParseBlocks()
        {
            int i = Offset.Data;
            // The walk ends once the structure-relative offset reaches the outer header's
            // BlockLength.
            while (i < this.BlockHeader.BlockLength)
            {
                // At least six bytes are needed to read the next sub-block header.
                if (i + 6 > this.Length)
                {
                    break;
                }

                IodBlockHeader newBlockHeader = new IodBlockHeader(Buffer, StartOffset + i, IodBlockHeader.Size);
                // A sub-block that would run past Length ends the walk instead of being parsed in
                // truncated form.
                if (newBlockHeader.BlockLength + 4 > this.Length - i)
                {
                    break;
                }

                // Unknown types fall through and are skipped. Each property holds one block, so a
                // later block of the same type replaces an earlier one.
                switch ((DataBlockType)newBlockHeader.BlockType)
                {
                    case DataBlockType.PDPortDataReal:
                        this.PdPortDataRealStructure = new PdPortDataRealStructure(Buffer, StartOffset + i, newBlockHeader.BlockLength + 4);
                        break;
                    case DataBlockType.PDPortStatistic:
                        this.PdPortStatisticStructure = new PdPortStatisticStructure(Buffer, StartOffset + i, newBlockHeader.BlockLength + 4);
                        break;                    
                    case DataBlockType.PDPortFODataReal:
                        this.PdPortFoDataRealStructure = new PdPortFoDataRealStructure(Buffer, StartOffset + i, newBlockHeader.BlockLength + 4);
                        break;
                    case DataBlockType.PDInterfaceMrpDataReal:
                        PdInterfaceMrpDataReal = new PdInterfaceMrpDataRealStructure(Buffer, StartOffset + i, newBlockHeader.BlockLength + 4);
                        break;
                    case DataBlockType.PDInterfaceDataReal:
                        PdInterfaceDataReal = new PdInterfaceDataRealStructure(Buffer, StartOffset + i, newBlockHeader.BlockLength + 4);
                        break;
                }

                // BlockLength excludes the type and length fields. Example: a sub-block at 16 with
                // BlockLength 28 puts the next one at 16 + 28 + 4 = 48.
                i = i + newBlockHeader.BlockLength + 4; ;
            }
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            /// <summary>
            /// Offsets traced: the six-byte header and two unexposed bytes come first, then Api at
            /// 8, SlotNumber at 12, SubslotNumber at 14, and sub-blocks from 16.
            /// </summary>
            public const int Api = BlockHeader + 8;
            public const int SlotNumber = Api + sizeof(uint);
            public const int SubslotNumber = SlotNumber + 2;
            public const int Data = SubslotNumber + 2;
        }
    }
}
