/*
 * Parses and builds an alarm frame. It has a 12-byte fixed header: destination and source
 * endpoints, a PDU type byte, an add-flags byte, send and acknowledge sequence numbers, and the
 * variable part length. What follows depends on the low nibble of the PDU type. Type 4 reads a
 * four-byte status at bytes 12 to 15. Type 1 dispatches on the block type at byte 12 to one of
 * three PDU parsers, each given the rest of the frame. Write emits the same header, then either an
 * acknowledgement block or VarPartLen, then the status if present. PnioAlarmLayer.Length must
 * predict exactly this output.
 */
using System;
using System.Linq;

namespace PcapDotNet.Packets.Pnio {
    public class PnioAlarmDatagram : Datagram {
        PnioPduType pduType;
        PnioAddFlags addFlags;
        PnioStatus status;

        /// <summary>
        /// Parses at once, so every property is filled when the constructor returns.
        /// </summary>
        public PnioAlarmDatagram(byte[] buffer, int offset, int length) : base(buffer, offset, length) {
            ParseBlocks();
        }

        /// <summary>
        /// The empty buffer lets a sender set the properties by hand and then call Write.
        /// </summary>
        public PnioAlarmDatagram() : base(new byte[0], 0, 0) {} 

        public ushort AlarmDstEndpoint { get; set; }
        public ushort AlarmSrcEndpoint { get; set; }
        public PnioPduType PduType { get; set; }
        public PnioAddFlags AddFlags { get; set; }
        public ushort SendSeqNum { get; set; }
        public ushort AckSeqNum { get; set; }
        public ushort VarPartLen { get; set; }
        public PnioStatus Status { get; set; }
        public PnioAlarmDataPdu AlarmData { get; set; }
        public PnioAlarmAckPdu AlarmAckLow { get; set; }
        public PnioAlarmAckPdu AlarmAckHigh { get; set; }

        private void ParseBlocks() {

            AlarmDstEndpoint = ReadUShort(Offset.AlarmDstEndpoint, Endianity.Big);
            AlarmSrcEndpoint = ReadUShort(Offset.AlarmSrcEndpoint, Endianity.Big);

            // PduType.Type is the low nibble. For example, byte 0x11 gives Type 1 and Version 1.
            var pduValue = ReadBytes(Offset.PduType, 1).FirstOrDefault();
            PduType = new PnioPduType(pduValue);

            var addFlagsValue = ReadBytes(Offset.AddFlags, 1).FirstOrDefault();
            AddFlags = new PnioAddFlags(addFlagsValue);

            SendSeqNum = ReadUShort(Offset.SendSeqNum, Endianity.Big);
            AckSeqNum = ReadUShort(Offset.AckSeqNum, Endianity.Big);
            VarPartLen = ReadUShort(Offset.VarPartLen, Endianity.Big);

            // For every other PDU type, Status stays null, and Write then omits the four status
            // bytes.
            if (PduType.Type == 0x04) {
                var errorCode = ReadBytes(Offset.StatusErrorCode, 1).FirstOrDefault();
                var errorDecode = ReadBytes(Offset.StatusErrorDecode, 1).FirstOrDefault();
                var errorCode1 = ReadBytes(Offset.StatusErrorCode1, 1).FirstOrDefault();
                var errorCode2 = ReadBytes(Offset.StatusErrorCode2, 1).FirstOrDefault();
                Status = new PnioStatus(errorCode, errorDecode, errorCode1, errorCode2);
            }

            // PDU type 0x01 carries alarm data or an acknowledgement starting at byte 12, told apart
            // by the block type there; the remaining length is handed over so that PDU reads within
            // this frame.
            if (PduType.Type == 0x01) {
                // 0x8001 yields AlarmAckHigh and 0x8002 yields AlarmAckLow; any other block type
                // is taken as AlarmData. Only one of the three is set per parse.
                switch (ReadUShort(Offset.BlockType, Endianity.Big)) {
                    case 0x8001:
                        AlarmAckHigh = new PnioAlarmAckPdu(Buffer, StartOffset + 12, Length - 12);
                        break;
                    case 0x8002:
                        AlarmAckLow = new PnioAlarmAckPdu(Buffer, StartOffset + 12, Length - 12);
                        break;
                    default:
                        AlarmData = new PnioAlarmDataPdu(Buffer, StartOffset + 12, Length - 12);
                        break;
                }
            }
        }

        /// <summary>
        /// Needs PduType and AddFlags to be set. The endianity argument is ignored: header fields
        /// are big-endian, and the acknowledgement blocks are passed Endianity.Big explicitly.
        /// Returns the offset just past the last byte written.
        /// </summary>
        public int Write(byte[] buffer, int startOffset, Endianity endianity) {
            var index = startOffset;

            buffer.Write(index, AlarmDstEndpoint, Endianity.Big);
            index += 2;

            buffer.Write(index, AlarmSrcEndpoint, Endianity.Big);
            index += 2;

            buffer.Write(index, PduType.Value);
            index += DataLength.PduType;

            buffer.Write(index, AddFlags.Value);
            index += DataLength.AddFlags;

            buffer.Write(index, SendSeqNum, Endianity.Big);
            index += 2;

            buffer.Write(index, AckSeqNum, Endianity.Big);
            index += 2;

            // AlarmAckLow is checked first, so if both acknowledgements are set, only the low one
            // is written. The fixed 0x16 (22) replaces VarPartLen as the variable part length, and
            // PnioAlarmLayer.Length counts the acknowledgement as 22 bytes.
            if (AlarmAckLow != null) {
                // Alarm ACK
                buffer.Write(index, (ushort)0x16, Endianity.Big);
                index += 2;

                // The acknowledgement starts right after the 12 header bytes, at byte 12 of the
                // frame, where ParseBlocks looks for a block type.
                index = AlarmAckLow.Write(buffer, index, Endianity.Big);
            } else if(AlarmAckHigh != null) {
                // Alarm ACK
                buffer.Write(index, (ushort)0x16, Endianity.Big);
                index += 2;

                index = AlarmAckHigh.Write(buffer, index, Endianity.Big);
            } else {
                // Var Len
                buffer.Write(index, VarPartLen, Endianity.Big);
                index += 2;
            }

            // The status is written after whatever came before it. In an acknowledgement frame it
            // follows the block; otherwise it follows VarPartLen at byte 12.
            if (Status != null) {
                buffer.Write(index, Status.ErrorCode);
                index += DataLength.Status;

                buffer.Write(index, Status.ErrorDecode);
                index += DataLength.Status;

                buffer.Write(index, Status.ErrorCode1);
                index += DataLength.Status;

                buffer.Write(index, Status.ErrorCode2);
                index += DataLength.Status;
            }

            return index;
        }

        private static class DataLength {
            public const int PduType = 1;
            public const int AddFlags = 1;
            public const int Status = 1;
            public const int AlarmData = 12;

        }

        private static class Offset {
            public const int AlarmDstEndpoint = 0;
            public const int AlarmSrcEndpoint = 2;
            public const int PduType = 4;
            public const int AddFlags = 5;
            public const int SendSeqNum = 6;
            public const int AckSeqNum = 8;
            public const int VarPartLen = 10;
            public const int StatusErrorCode = 12;
            public const int StatusErrorDecode = 13;
            public const int StatusErrorCode1 = 14;
            public const int StatusErrorCode2 = 15;
            /// <summary>
            /// BlockType shares byte 12 with StatusErrorCode. Which reading applies is decided by
            /// the PDU type: 1 for a block, 4 for a status.
            /// </summary>
            public const int BlockType = 12;

        }
    }
}
