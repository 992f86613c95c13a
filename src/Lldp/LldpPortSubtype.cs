/*
 * Port id TLV (type 2), whose value is one subtype byte followed by the port id as UTF-8 text. The
 * parsing constructor reads both fields from a TLV copy. The string constructor computes the
 * header length so that Write's header, subtype and text agree.
 */
using PcapDotNet.Packets.PnPtcp;
using System.Linq;
using System.Text;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpPortSubtype : Datagram
    {

        /// <summary>
        /// Parses a port id TLV.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        public LldpPortSubtype(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public LldpPortSubtype(byte portIdSubtype, string portId) : base(new byte[0], 0, 0)
        {
            //TLV Len = subtype + port id length
            int tlvLength = Encoding.UTF8.GetByteCount(portId) + 1;
            // e.g. a port id of "port-1" is 6 UTF-8 bytes, so the header length is 7 and the TLV
            // takes 9 bytes.
            TlvHeader = new PnPtcpTlvHeader(2, tlvLength); //len is the total length of the tlv minus 2 bytes
            PortIdSubtype = portIdSubtype;
            PortId = portId;


        }

        public PnPtcpTlvHeader TlvHeader { get; private set; }
        public byte PortIdSubtype { get; private set; }

        public string PortId { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            buffer.Write(ref offset, PortIdSubtype);
            buffer.Write(ref offset, PortId, Encoding.UTF8);
        }


        private void ParseBlocks()
        {
            int offset = 0;
            ushort tlvTypeLength = ReadUShort(offset, Endianity.Big);
            TlvHeader = new PnPtcpTlvHeader(tlvTypeLength);
            offset += 2;

            // A length of 0 leaves no room for the subtype byte, and a length beyond the buffer
            // would read past it; in either case both properties stay unset.
            if (TlvHeader.Length < 1 || Length < offset + TlvHeader.Length)
                return;

            PortIdSubtype = ReadBytes(offset, 1).First();
            offset++;
            PortId = Encoding.UTF8.GetString(ReadBytes(offset, TlvHeader.Length - 1));

        }

    }
  
}
