/*
 * Wraps the closing block of a PTCP message and exposes only its two-byte big-endian TLV header,
 * decoded on first access and cached.
 */
namespace PcapDotNet.Packets.PnPtcp {
    public class PnPtcpEnd : Datagram {

        private static class Offset {
            public const int TlvHeader = 0;
        }

        private PnPtcpTlvHeader tlvHeader;

        internal PnPtcpEnd(byte[] buffer, int offset, int length) : base(buffer, offset, length){}

        public PnPtcpTlvHeader TlvHeader {
            get {
                if (tlvHeader == null) {
                    var value = ReadUShort(Offset.TlvHeader, Endianity.Big);
                    tlvHeader = new PnPtcpTlvHeader(value);
                }
                return tlvHeader;
            }
        }
    }
}
