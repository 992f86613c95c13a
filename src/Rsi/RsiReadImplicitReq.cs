/*
 * Parses and writes an RSI implicit read request. It has a 12-byte fixed part: a big-endian 4-byte
 * maximum response length, three 2-byte identifiers and a one-byte interface type. A sequence of
 * blocks follows. The buffer constructor reads the fixed fields and then walks the blocks, keeping
 * only a read request header. The empty constructor parses nothing, so its fields keep their
 * defaults and PnioReadReq stays null until set. Write lays the fields out in the same order,
 * appends the header if there is one, and returns the offset after the last byte.
 */
using System;
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiReadImplicitReq : Datagram
    {
        public RsiReadImplicitReq(byte[] buffer, int offset, int length) :
            base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public RsiReadImplicitReq() : base(new byte[0], 0, 0)
        { }

        public PnioReadReqHeader PnioReadReq
        {
            get => pnioReadReq;
            set => pnioReadReq = value;
        }

        public uint RspMaxLength { get; set; }

        public UInt16 VendorId { get; set; }

        public UInt16 DeviceId { get; set; }

        public UInt16 InstanceId { get; set; }

        public RsiInterfaceType RsiInterface { get; set; }

        /// <summary>
        /// Byte positions of the fixed fields, relative to the datagram start; byte 11 lies between
        /// the one-byte interface field and the first block at 12.
        /// </summary>
        static class Offset
        {
            public const int RspMaxLength = 0;

            public const int VendorId = 4;

            public const int DeviceId = 6;

            public const int InstanceId = 8;

            public const int RsiInterface = 10;

            public const int Payload = 12;
        }

        PnioReleaseRes pnioReleaseRes;

        PnioReleaseReq pnioReleaseReq;

        PnioReadReqHeader pnioReadReq;

        IodReadResHeader readResHeader;

        void ParseBlocks()
        {
            // Starts with an empty header so the property is never null after parsing, even when
            // no read request header block is present.
            PnioReadReq = new PnioReadReqHeader();

            RspMaxLength = ReadUInt(Offset.RspMaxLength, Endianity.Big);

            VendorId = ReadUShort(Offset.VendorId, Endianity.Big);

            DeviceId = ReadUShort(Offset.DeviceId, Endianity.Big);

            InstanceId = ReadUShort(Offset.InstanceId, Endianity.Big);

            RsiInterface = (RsiInterfaceType)ReadByte(Offset.RsiInterface);

            int offset = Offset.Payload;

            // Each pass reads a block header at offset and stops early if fewer bytes remain than
            // a header needs, or if the declared length would run past the datagram, so a
            // truncated tail is skipped rather than parsed.
            while (offset < Length)
            {
                if (Length - offset < IodBlockHeader.Size)
                    break;

                IodBlockHeader blockHeader = new IodBlockHeader(Buffer, StartOffset + offset, IodBlockHeader.Size);

                if (blockHeader.BlockLength + 4 > Length - offset)
                    break;

                // Only read request header blocks are kept, and a later one replaces an earlier one.
                if (blockHeader.BlockType == (ushort)CmBlockType.IodReadReqHeader)
                {
                    PnioReadReq = new PnioReadReqHeader(Buffer, StartOffset + offset, blockHeader.BlockLength + 4);
                }

                // Each block counts as BlockLength plus 4 bytes; a block with BlockLength 60 at
                // offset 12 moves offset to 76.
                offset = offset + blockHeader.BlockLength + 4;
            }
        }

        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            int offset = startOffset;

            buffer.Write(offset, RspMaxLength, endianity);
            offset = offset + 4;

            buffer.Write(offset, VendorId, endianity);
            offset = offset + 2;

            buffer.Write(offset, DeviceId, endianity);
            offset = offset + 2;

            buffer.Write(offset, InstanceId, endianity);
            offset = offset + 2;

            buffer.Write(offset, (byte)RsiInterface);
            // Only one byte is written for the interface, but offset moves by 2 so the header
            // lands at startOffset + 12, matching Offset.Payload; the skipped byte keeps whatever
            // buffer held.
            offset = offset + 2;

            // The header is written big-endian whatever endianity was passed, and its Write
            // returns the new end offset.
            if (PnioReadReq != null)
                offset = PnioReadReq.Write(buffer, offset, Endianity.Big);

            return offset;
        }
    }
}
