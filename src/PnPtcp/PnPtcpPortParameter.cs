
namespace PcapDotNet.Packets.PnPtcp {
    /// <summary>
    /// Layout is a 2-byte TLV header, 2 padding bytes, then two big-endian 4-byte delays at 4 and
    /// 8, so at least 12 bytes are read.
    /// </summary>
    public class PnPtcpPortParameter : Datagram {
        private PnPtcpTlvHeader tlvHeader;

        /// <summary>
        /// First TLV which specifies the data (type and length)
        /// </summary>
        public PnPtcpTlvHeader TlvHeader {
            // The TLV header is decoded once on first access and cached; later changes to the
            // underlying buffer are not reflected.
            get {
                if (tlvHeader == null) {
                    var headerData = ReadUShort(Offset.TlvHeader, Endianity.Big);
                    tlvHeader = new PnPtcpTlvHeader(headerData);
                }
                return tlvHeader;
            }
        }

        /// <summary>
        /// Padding to overcome IOS bug
        /// </summary>
        public byte[] Padding => ReadBytes(Offset.Padding, DataLength.Padding);

        /// <summary>
        /// Arrival time taken of first bit at asynchronous receive interface of transmit port.
        /// </summary>
        public uint T2PortRxDelay => ReadUInt(Offset.T2PortRxDelay, Endianity.Big);

        /// <summary>
        /// Arrival time taken of last bit of SYNC frame at asynchronous receive interface of transmit port.
        /// </summary>
        public uint T3PortRxDelay => ReadUInt(Offset.T3PortRxDelay, Endianity.Big);

        internal PnPtcpPortParameter(byte[] buffer, int offset, int length)
            : base(buffer, offset, length) {
        }

        private static class DataLength {
            public const int Padding = 2;
        }

        /// <summary>
        /// Each field starts where the previous one ends: TLV 0..1, padding 2..3, T2 4..7, T3
        /// 8..11.
        /// </summary>
        private static class Offset {
            public const int TlvHeader = 0;
            public const int Padding = 2;
            public const int T2PortRxDelay = 4;
            public const int T3PortRxDelay = 8;
        }
    }
}
