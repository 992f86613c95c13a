/*
 * Port description TLV (type 4): parsed from a TLV copy whose first 2 bytes are the header, or
 * built from a string for writing, in which case the header length is the string's UTF-8 byte
 * count.
 */
using PcapDotNet.Packets.PnPtcp;
using System.Text;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpPortDescription : Datagram
    {
        public LldpPortDescription(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public LldpPortDescription(string description) : base(new byte[0], 0, 0)
        {
            // Counts bytes, not characters, because Write emits UTF-8; e.g. "Port 1" is 6 bytes,
            // which makes an 8-byte TLV.
            int tlvLength = Encoding.UTF8.GetByteCount(description);
            TlvHeader = new PnPtcpTlvHeader(4, tlvLength); //len is the total length of the tlv minus 2 bytes
            Description = description;
        }

        public PnPtcpTlvHeader TlvHeader { get; private set; }

        /// <summary>
        /// 1-255 bytes Port Description: e.g. "FastEthernet0/3" etc.
        /// </summary>
        public string Description { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            buffer.Write(ref offset, Description, Encoding.UTF8);
        }


        private void ParseBlocks()
        {
            int offset = 0;
            ushort tlvTypeLength = ReadUShort(offset, Endianity.Big);
            TlvHeader = new PnPtcpTlvHeader(tlvTypeLength);
            offset += 2;

            // If the buffer holds fewer value bytes than the header declares, Description stays
            // null.
            if (Length < offset + TlvHeader.Length)
                return;

            Description = Encoding.UTF8.GetString(ReadBytes(offset, TlvHeader.Length));
            
        }
    }
}
