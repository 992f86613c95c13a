/*
 * Splits a record into consecutive MultipleBlockDataStructure entries. Each step reads the next
 * header and stops if that block, BlockLength + 4 bytes long, would pass the end. Otherwise it
 * parses the bytes returned by ReadBytes for that block, starting at index 0. Before each step at
 * least 24 bytes must remain, so a shorter tail is ignored.
 */
using System;
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    public class PdRealDataRecord : Datagram
    {
        public PdRealDataRecord(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            this.PdRealData = new List<MultipleBlockDataStructure>();

            if (length >= 24)
            {
                int offsetData = 0;
                // Example: with length 60 and a first BlockLength of 28, the next block starts at
                // 32. Since 32 + 24 = 56 is at most 60, its header is read, and a BlockLength + 4
                // above 28 then ends the loop.
                while (offsetData + 24 <= length)
                {
                    IodBlockHeader blockHeader = new IodBlockHeader(this.Buffer, StartOffset + offsetData, IodBlockHeader.Size);
                    if (blockHeader.BlockLength + 4 > length - offsetData)
                    {
                        break;
                    }

                    // Each structure gets its own array that starts at its header, so its offsets
                    // count from 0.
                    MultipleBlockDataStructure multipleBlockDataStructure = new MultipleBlockDataStructure(
                        this.Buffer.ReadBytes(StartOffset + offsetData, blockHeader.BlockLength + 4), 0, blockHeader.BlockLength + 4);

                    this.PdRealData.Add(multipleBlockDataStructure);
                    offsetData = offsetData + blockHeader.BlockLength + 4;
                }
            }
        }

        public List<MultipleBlockDataStructure> PdRealData { get; private set; }
    }
}
