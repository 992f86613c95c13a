/*
 * Reads a delay parameter block. A two-byte big-endian TLV header at offset 0 is decoded once into
 * a cached PnPtcpTlvHeader, and a MAC address follows from offset 2.
 */
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.Pn;

namespace PcapDotNet.Packets.PnPtcp {
    public class PnPtcpDelayParameter : Datagram {

        private static class Offset {
            public const int TlvHeader = 0;
            public const int PortMacAddress = 2;
        }

        private PnPtcpTlvHeader tlvHeader;

        internal PnPtcpDelayParameter(byte[] buffer, int offset, int length) : base(buffer, offset, length){}

        public PnPtcpTlvHeader TlvHeader {
            get {
                if (tlvHeader == null) {
                    // Only the raw 16-bit value is passed on. Splitting it into its parts is left
                    // to PnPtcpTlvHeader.
                    var value = ReadUShort(Offset.TlvHeader, Endianity.Big);
                    tlvHeader = new PnPtcpTlvHeader(value);
                }
                return tlvHeader;
            }
        }

        public MacAddress PortMacAddress {
            get {
                // Read from the buffer on every access, unlike the cached TLV header.
                return ReadMacAddress(Offset.PortMacAddress, Endianity.Big);
            }
        }
    }
}
