/*
 * Handles the IM4 signature. The buffer constructor reads the header and the 54-byte signature. If
 * the signature area starts with the big-endian identifier checked in ParseBlocks, it also decodes
 * ten 32-bit fields from the same bytes; otherwise those fields stay 0, which IsEmpty reports. The
 * parameterless constructor creates an empty signature for writing. Write emits the header plus
 * the signature bytes padded with spaces to 54, and GetBytes allocates 60 bytes.
 */
using System;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IM4 record.
    /// </summary>
    public class Im4Record : Datagram
    {
        private byte[] imSignature;

        public Im4Record(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public Im4Record() : base(new byte[] { }, 0, 0)
        {
            BlockHeader = new IodBlockHeader((ushort)CmBlockType.Im4, 56, 0x01, 0x00);
            ImSignature = new byte[] { };
        }

        /// <summary>
        /// Offset definitions.
        /// </summary>
        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int ImSignature = 6;
            /// <summary>
            /// UserStructureIdentifier shares offset 6 with ImSignature, so the check fields
            /// overlay the first 40 bytes of the signature, 4 bytes apart up to bytes 42–45.
            /// </summary>
            public const int UserStructureIdentifier = 6;
            public const int CheckOverall = 10;
            public const int CheckOverallSubs = 14;
            public const int CheckStaticLocal = 18;
            public const int CheckStaticSubs = 22;
            public const int CheckOverallSetup = 26;
            public const int CheckRemanentLocal = 30;
            public const int CheckRemanentSubs = 34;
            public const int CheckWorkingLocal = 38;
            public const int CheckWorkingSubs = 42;
        }

        public IodBlockHeader BlockHeader { get; set; }
        /// <summary>
        /// The setter stores the array reference it is given without filtering.
        /// </summary>
        public byte[] ImSignature
        {
            get
            {
                return imSignature;
            }
            set
            {
                imSignature = value;
            }
        }
        public uint UserStructureIdentifier { get; private set; }
        public uint CheckOverall { get; private set; }
        public uint CheckOverallSubs { get; private set; }
        public uint CheckStaticLocal { get; private set; }
        public uint CheckStaticSubs { get; private set; }
        public uint CheckOverallSetup { get; private set; }
        public uint CheckRemanentLocal { get; private set; }
        public uint CheckRemanentSubs { get; private set; }
        public uint CheckWorkingLocal { get; private set; }
        public uint CheckWorkingSubs { get; private set; }
        /// <summary>
        /// True whenever the identifier did not match during parsing, and for records made with the
        /// parameterless constructor, since every field then keeps its default 0.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return UserStructureIdentifier == 0x00 &&
                CheckOverall == 0x00 &&
                CheckOverallSubs == 0x00 &&
                CheckStaticLocal == 0x00 &&
                CheckStaticSubs == 0x00 &&
                CheckOverallSetup == 0x00 &&
                CheckRemanentLocal == 0x00 &&
                CheckRemanentSubs == 0x00 &&
                CheckWorkingLocal == 0x00 &&
                CheckWorkingSubs == 0x00;
            }
        }

        private void ParseBlocks()
        {
            BlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            // Takes the whole 54-byte area raw, so ImSignature holds the bytes whether or not they
            // are decoded below.
            ImSignature = ReadBytes(Offset.ImSignature, 54);

            var userStructureIdentifier = ReadUInt(Offset.UserStructureIdentifier, Endianity.Big);
            // Only a matching identifier fills the properties; any other value leaves all ten at
            // 0.
            if (userStructureIdentifier == 0x63726331/* 'crc1' */)
            {
                UserStructureIdentifier = userStructureIdentifier;
                CheckOverall = ReadUInt(Offset.CheckOverall, Endianity.Big);
                CheckOverallSubs = ReadUInt(Offset.CheckOverallSubs, Endianity.Big);
                CheckStaticLocal = ReadUInt(Offset.CheckStaticLocal, Endianity.Big);
                CheckStaticSubs = ReadUInt(Offset.CheckStaticSubs, Endianity.Big);
                CheckOverallSetup = ReadUInt(Offset.CheckOverallSetup, Endianity.Big);
                CheckRemanentLocal = ReadUInt(Offset.CheckRemanentLocal, Endianity.Big);
                CheckRemanentSubs = ReadUInt(Offset.CheckRemanentSubs, Endianity.Big);
                CheckWorkingLocal = ReadUInt(Offset.CheckWorkingLocal, Endianity.Big);
                CheckWorkingSubs = ReadUInt(Offset.CheckWorkingSubs, Endianity.Big);
            }
        }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            var length = 54;
            offset = BlockHeader.Write(buffer, offset, endianity);
            // Signature bytes are written unchanged. A signature shorter than 54 bytes is padded
            // with 0x20, a longer one is cut at 54, and a null ImSignature throws at the Length
            // check.
            for (int i = 0; i < length; i++)
            {
                if (ImSignature.Length > i)
                    buffer.Write(offset, ImSignature[i]);
                else
                    buffer.Write(offset, (byte)0x20);
                offset++;
            }

            return offset;
        }

        public byte[] GetBytes()
        {
            byte[] buffer = new byte[60];
            Write(buffer, 0, Endianity.Big);
            return buffer;
        }

    }
}
