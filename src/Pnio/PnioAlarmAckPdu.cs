/*
 * Reads and writes an alarm acknowledgement block. It starts with an IodBlockHeader, and its own
 * fields begin at byte 6: big-endian alarm type, API, slot, subslot and specifier, then four
 * single status bytes at 18 to 21. The internal constructor parses everything at once into
 * settable properties. The parameterless constructor wraps an empty buffer so that a caller can
 * fill the properties and call Write, which emits the same order.
 */
using PcapDotNet.Packets.PnioCm;
using System.Linq;

namespace PcapDotNet.Packets.Pnio {
    public class PnioAlarmAckPdu : Datagram {
        internal PnioAlarmAckPdu(byte[] buffer, int offset, int length) : base(buffer, offset, length) {
            ParseBlocks();
        }

        public PnioAlarmAckPdu() : base(new byte[0], 0, 0) {
        }

        public IodBlockHeader BlockHeader { get; set; }
        public ushort AlarmType { get; set; }
        public uint Api { get; set; }
        public ushort SlotNumber { get; set; }
        public ushort SubslotNumber { get; set; }
        public ushort AlarmSpecifier { get; set; }
        public PnioStatus Status { get; set; }

        private void ParseBlocks() {
            // The header is built over the shared buffer at StartOffset. The remaining reads use
            // the fixed offsets, which are relative to this datagram.
            BlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            AlarmType = ReadUShort(Offset.AlarmType, Endianity.Big);
            Api = ReadUInt(Offset.Api, Endianity.Big);
            SlotNumber = ReadUShort(Offset.SlotNumber, Endianity.Big);
            SubslotNumber = ReadUShort(Offset.SubslotNumber, Endianity.Big);
            AlarmSpecifier = ReadUShort(Offset.AlarmSpecifier, Endianity.Big);

            // The status is rebuilt byte by byte in wire order: code, decode, code1, code2.
            var errorCode = ReadBytes(Offset.StatusErrorCode, 1).FirstOrDefault();
            var errorDecode = ReadBytes(Offset.StatusErrorDecode, 1).FirstOrDefault();
            var errorCode1 = ReadBytes(Offset.StatusErrorCode1, 1).FirstOrDefault();
            var errorCode2 = ReadBytes(Offset.StatusErrorCode2, 1).FirstOrDefault();
            Status = new PnioStatus(errorCode, errorDecode, errorCode1, errorCode2);
        }

        /// <summary>
        /// Needs BlockHeader and Status to be set, because both are dereferenced. The parameterless
        /// constructor leaves them null. endianity only reaches BlockHeader.Write; every numeric
        /// field after it is written big-endian. After the header comes 2 + 4 + 2 + 2 + 2 + 4 = 16
        /// bytes, and the returned offset points just past the last status byte.
        /// </summary>
        internal int Write(byte[] buffer, int offset, Endianity endianity) {

            offset = BlockHeader.Write(buffer, offset, endianity);

            buffer.Write(offset, AlarmType, Endianity.Big);
            offset += 2;

            buffer.Write(offset, Api, Endianity.Big);
            offset += 4;

            buffer.Write(offset, SlotNumber, Endianity.Big);
            offset += 2;

            buffer.Write(offset, SubslotNumber, Endianity.Big);
            offset += 2;

            buffer.Write(offset, AlarmSpecifier, Endianity.Big);
            offset += 2;

            // Each status byte advances by DataLength.Status (1), so the four take 4 bytes in
            // total.
            buffer.Write(offset, Status.ErrorCode);
            offset += DataLength.Status;

            buffer.Write(offset, Status.ErrorDecode);
            offset += DataLength.Status;

            buffer.Write(offset, Status.ErrorCode1);
            offset += DataLength.Status;

            buffer.Write(offset, Status.ErrorCode2);
            offset += DataLength.Status;

            return offset;
        }

        private static class DataLength {
            public const int PduType = 1;
            public const int AddFlags = 1;
            public const int Status = 1;
        }

        private static class Offset {
            public const int BlockHeader = 0;
            public const int AlarmType = 6;
            public const int Api = 8;
            public const int SlotNumber = 12;
            public const int SubslotNumber = 14;
            public const int AlarmSpecifier = 16;
            public const int StatusErrorCode = 18;
            public const int StatusErrorDecode = 19;
            public const int StatusErrorCode1 = 20;
            public const int StatusErrorCode2 = 21;
        }
    }
}
