/*
 * Parses and writes an RSI read request made of a 4-byte big-endian maximum response length
 * followed by blocks. The buffer constructor reads the length, then scans the blocks with the same
 * bounds checks as the implicit variant and keeps the last read request header found. Write emits
 * the length and that header and returns the end offset.
 */
using System;
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiReadReq : Datagram
    {
        public RsiReadReq()
            : base(new byte[0], 0, 0)
        {
        }

        public RsiReadReq(byte[] buffer, int offset, int length) :
            base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public uint RspMaxLength { get; set; }

        private PnioReadReqHeader pnioReadReq;

        public PnioReadReqHeader PnioReadReq
        {
            get => pnioReadReq;
            set => pnioReadReq = value;
        }

        static class Offset
        {
            public const int RspMaxLength = 0;

            public const int Payload = 4;
        }

        void ParseBlocks()
        {
            RspMaxLength = ReadUInt(Offset.RspMaxLength, Endianity.Big);

            int offset = Offset.Payload;

            // The scan stops when the remaining bytes cannot hold a block header or the declared
            // BlockLength + 4; in a 40-byte datagram, a block at offset 4 claiming BlockLength 40
            // needs 44 bytes and ends the loop.
            while (offset < Length)
            {
                if (Length - offset < IodBlockHeader.Size)
                   break;

                IodBlockHeader blockHeader = new IodBlockHeader(Buffer, StartOffset + offset, IodBlockHeader.Size);

                if (blockHeader.BlockLength + 4 > Length - offset)
                   break;

                if (blockHeader.BlockType == (ushort)CmBlockType.IodReadReqHeader)
                {
                   // There is no default header here, so it stays null when no read request
                   // header block is found. Write then emits only the length.
                   PnioReadReq = new PnioReadReqHeader(Buffer, StartOffset + offset, blockHeader.BlockLength + 4);
                }
                offset = offset + blockHeader.BlockLength + 4;
            }
        }

        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            int offset = startOffset;

            // The length is written big-endian, as is the header below, regardless of the
            // endianity argument.
            buffer.Write(offset, RspMaxLength, Endianity.Big);

            offset = offset + 4;

            if (PnioReadReq != null)
                offset = PnioReadReq.Write(buffer, offset, Endianity.Big);

            return offset;
        }

        /// <summary>
        /// Returns how many bytes bring offset up to a multiple of 4: offset 13 gives (4 - 1) % 4 =
        /// 3, while offset 16 gives (4 - 0) % 4 = 0.
        /// </summary>
        private int GetPadding(int offset)
        {
            return ((4 - offset % 4) % 4);
        }
    }
}
