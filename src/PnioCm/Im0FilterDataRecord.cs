/*
 * Walks the blocks of an IM0 filter data record, each introduced by a 6-byte IodBlockHeader. It
 * keeps the submodule and device blocks it recognises by type and steps over other block types.
 * The cursor moves past the header and then by BlockLength minus 2, so a block occupies
 * BlockLength + 4 bytes in all. If a type appears twice, the later block replaces the earlier one.
 */
using System;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IM0 filter data record.
    /// </summary>
    public class Im0FilterDataRecord : Datagram
    {
        public Im0FilterDataRecord(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader IodBlockHeader { get; private set; }

        public ushort NumberOfApis { get; private set; }

        public Im0FilterDataSubmodule Im0FilterDataSubmodule { get; private set; }

        public Im0FilterDataDevice Im0FilterDataDevice { get; private set; }

        private void ParseBlocks()
        {
            int bytesRead = 0;

            while (bytesRead + 6 <= Length)
            {
                var blockHeader = new IodBlockHeader(Buffer, StartOffset + bytesRead, IodBlockHeader.Size);

                bytesRead += 6;

                // Stops when a block claims more bytes than remain; blocks parsed before it are
                // kept.
                if (blockHeader.BlockLength - 2 > Length - bytesRead)
                    break;

                if (blockHeader.BlockType == (ushort)CmBlockType.Im0FilterDataSubmoduleHeader)
                {
                    Im0FilterDataSubmodule = new Im0FilterDataSubmodule(Buffer, bytesRead + StartOffset, Length - bytesRead);
                }

                if (blockHeader.BlockType == (ushort)CmBlockType.Im0FilterDataDeviceHeader)
                {
                    Im0FilterDataDevice = new Im0FilterDataDevice(Buffer, bytesRead + StartOffset, Length - bytesRead);
                }

                // Example: a header at 0 with BlockLength 10 moves the cursor to 6 + 8 = 14, where
                // the next header is expected.
                bytesRead += blockHeader.BlockLength - 2;
            }
        }
    }
}
