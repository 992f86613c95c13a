
namespace PcapDotNet.Packets.PnPtcp {
    /// <summary>
    /// Same leading TLV-plus-padding shape as the port parameter record, followed by one 4-byte
    /// timestamp at offset 4, for 8 bytes in all.
    /// </summary>
    public class PnPtcpPortTime : Datagram {
        private PnPtcpTlvHeader tlvHeader;

        /// <summary>
        /// First TLV which specifies the data (type and length)
        /// </summary>
        public PnPtcpTlvHeader TlvHeader {
            // Decoded lazily and cached, so the header reflects the buffer as it was on first
            // read.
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
        /// Arrival time stamp of the transmit port, taken of last bit of SYNC frame at
        /// asynchronous receive interface of transmit port.
        /// </summary>
        public uint T2TimeStamp => ReadUInt(Offset.T2TimeStamp, Endianity.Big);

        private static class DataLength {
            public const int Padding = 2;
        }


        private static class Offset {
            public const int TlvHeader = 0;
            public const int Padding = 2;
            public const int T2TimeStamp = 4;
        }

        internal PnPtcpPortTime(byte[] buffer, int offset, int length)
            : base(buffer, offset, length) {
        }
    }
}
