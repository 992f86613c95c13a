/*
 * Reads a 12-byte header at construction: two 16-bit service access points, a PDU type byte, a
 * flags byte, send and ack sequence numbers, and the variable part length, all big-endian. The
 * body from offset 12 is exposed as raw bytes and decoded on demand into a request, response or
 * error according to the PDU type. Each decoded object is built once and then cached. FOpnumOffset
 * is taken from whichever of request or response exists.
 */
using System;

namespace PcapDotNet.Packets.Rsi
{
    public sealed class RsiDatagram : Datagram
    {
        internal RsiDatagram(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        private static class Offset
        {
            public const int DestinationServiceAccessPoint = 0;
            public const int SourceServiceAccessPoint = DestinationServiceAccessPoint + 2;
            public const int PduType = SourceServiceAccessPoint + 2;
            public const int AddFlags = PduType + 1;
            public const int SendSeqNum = AddFlags + 1;
            public const int AckSeqNum = SendSeqNum + 2;
            public const int VarPartLen = AckSeqNum + 2;
            public const int Payload = VarPartLen + 2;
            /// <summary>
            /// PayloadData starts four bytes into the payload, at offset 16.
            /// </summary>
            public const int PayloadData = Payload + 4;
        }
        private void ParseBlocks()
        {
            DestinationServiceAccessPoint = ReadUShort(Offset.DestinationServiceAccessPoint, Endianity.Big);
            SourceServiceAccessPoint = ReadUShort(Offset.SourceServiceAccessPoint, Endianity.Big);
            PduType = new RsiPduType(ReadByte(Offset.PduType));
            AddFlags = new RsiAddFlags(ReadByte(Offset.AddFlags));
            SendSeqNum = ReadUShort(Offset.SendSeqNum, Endianity.Big);
            AckSeqNum = ReadUShort(Offset.AckSeqNum, Endianity.Big);
            VarPartLen = ReadUShort(Offset.VarPartLen, Endianity.Big);
        }

        public ushort DestinationServiceAccessPoint { get; set; }
        public ushort SourceServiceAccessPoint { get; set; }
        public RsiPduType PduType { get; set; }
        public RsiAddFlags AddFlags { get; set; }
        public ushort SendSeqNum { get; set; }
        public ushort AckSeqNum { get; set; }
        public ushort VarPartLen { get; set; }

        private RsiRequest rsiRequest;
        public RsiRequest Request
        {
            get
            {
                // Payload builds a new array on every call. Thanks to the cache, a request is
                // created only the first time the conditions hold, and later calls return that
                // same object.
                var payload = Payload;
                if (VarPartLen > 0 && PduType.Type == RsiPduTypeType.RtaTypeFreq && payload.Length != 0)
                    rsiRequest = rsiRequest ?? new RsiRequest(payload, 0, payload.Length);
                return rsiRequest;
            }
        }

        private RsiResponse rsiResponse;
        public RsiResponse Response
        {
            get
            {
                var payload = Payload;
                if (VarPartLen > 0 && PduType.Type == RsiPduTypeType.RtaTypeFrsp && payload.Length != 0)
                    rsiResponse = rsiResponse ?? new RsiResponse(payload, 0, payload.Length);
                return rsiResponse;
            }
        }

        /// <summary>
        /// Request is checked first, so for a request PDU no response is ever built. When neither
        /// exists, a zero-valued word is returned instead of null.
        /// </summary>
        public RsiFOpnumOffset FOpnumOffset
        {
            get
            {
                if (Request != null)
                    return Request.FOpnumOffset;
                if (Response != null)
                    return Response.FOpnumOffset;
                return new RsiFOpnumOffset(0);
            }
        }

        private RsiError rsiError;
        public RsiError Error
        {
            get
            {
                var payload = Payload;
                if (VarPartLen > 0 && PduType.Type == RsiPduTypeType.RtaTypeErr && payload.Length != 0)
                    rsiError = rsiError ?? new RsiError(payload, 0, payload.Length);
                return rsiError;
            }
        }

        public bool IsAck => PduType.Type == RsiPduTypeType.RtaTypeAck;

        /// <summary>
        /// Takes up to VarPartLen bytes from offset 12, cut short when the datagram holds fewer.
        /// </summary>
        public byte[] Payload => VarPartLen != 0 ? ReadPayload(Offset.Payload, VarPartLen) : new byte[0];

        /// <summary>
        /// A VarPartLen below 4 gives a negative count, which ReadPayload turns into an empty
        /// array.
        /// </summary>
        public byte[] PayloadData => VarPartLen != 0 ? ReadPayload(Offset.PayloadData, VarPartLen - 4) : new byte[0];

        /// <summary>
        /// Clamps the read to the datagram's bytes. For example, Length 20, offset 12 and count 16
        /// give available 8, so 8 bytes are read.
        /// </summary>
        private byte[] ReadPayload(int offset, int count)
        {
            var available = Length - offset;
            if (count <= 0 || available <= 0)
                return new byte[0];
            return ReadBytes(offset, Math.Min(count, available));
        }
    }

}
