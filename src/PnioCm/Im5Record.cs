/*
 * Parses an I&M5 record at construction. It reads the record header and the entry count, then
 * walks the entries. For each entry it peeks at the six-byte header to choose between an Im5Data
 * and an AssetManagementBlock, then jumps to the next entry by that header's BlockLength. Both
 * lists are recreated inside ParseBlocks, so the public setters can only replace them after
 * construction.
 */
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    public class Im5Record : Datagram
    {
        private ushort numberOfEntries; 

        /// <summary>
        /// Initializes a new instance of the <see cref="Im5Record"/> class.
        /// </summary>
        /// <param name="buffer">The buffer the datagram will read from.</param>
        /// <param name="offset">The offset in the buffer the datagram will start reading from.</param>
        /// <param name="length">The length in bytes the datagram can read from the buffer.</param>
        public Im5Record(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Block Header IM5
        /// </summary>
        public IodBlockHeader BlockHeader { get; set; }

        /// <summary>
        /// Number of entries -> count of blocks in the record
        /// </summary>
        public ushort NumberOfEntries
        {
            get
            {
               return numberOfEntries;
            }
            set 
            { 
                this.numberOfEntries = value;
            }
        }

        /// <summary>
        /// List of blocks
        /// </summary>
        public IList<Im5Data> Im5Data { get; set; }

        public IList<AssetManagementBlock> AssetManagementBlocks { get; set; }

        private void ParseBlocks()
        {
            Im5Data = new List<Im5Data>();
            this.AssetManagementBlocks = new List<AssetManagementBlock>(); 

            this.BlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            // The count sits directly after the six-byte record header, at offsets 6-7.
            NumberOfEntries = ReadUShort(Offset.NumberOfEntries, Endianity.Big);

            // i is the record-relative offset of the next entry's header, so the first entry
            // starts at 8.
            int i = Offset.NumberOfEntries + 2;

            for (int entry = 0; entry < NumberOfEntries; entry++)
            {
                // The walk stops as soon as fewer than six bytes remain. A NumberOfEntries larger
                // than the data therefore yields only the entries that fit.
                if (i < this.Length && this.Length - i >= IodBlockHeader.Size)
                {
                    //set length of all coming Blocks, unspecific
                    byte[] remainingBytes = this.ReadBytes(i, this.Length - i);
                    // The entry header and any block built from it are parsed at index 0 of the
                    // bytes from i to the end of the record. Each block's length runs to the
                    // record end rather than to its own BlockLength.
                    IodBlockHeader newBlockHeader = new IodBlockHeader(remainingBytes, 0, IodBlockHeader.Size);

                    // A type that matches neither test adds nothing to either list, but i still
                    // advances past it.
                    if (newBlockHeader.BlockType == (int)CmBlockType.Im5Data)
                    {
                        Im5Data im5Data = new Im5Data(remainingBytes, 0, this.Length - i);
                        this.Im5Data.Add(im5Data);
                    }

                    if (newBlockHeader.BlockType == (int)RecordDataType.InstallationOrder 
                        || newBlockHeader.BlockType == (int)RecordDataType.ConfigurationData
                        || newBlockHeader.BlockType == (int)RecordDataType.AlternativeTargetModules)
                    {
                        AssetManagementBlock amb = new AssetManagementBlock(remainingBytes, 0, this.Length - i);
                        this.AssetManagementBlocks.Add(amb);
                    }

                    // BlockLength does not count the type and length fields, hence the + 4.
                    // Example: an entry at 8 with BlockLength 16 puts the next header at 8 + 16 +
                    // 4 = 28.
                    i = i + newBlockHeader.BlockLength + 4; 
                }
                else
                {
                    break;
                }
            }
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int NumberOfEntries = 6;
        }
    }
}
