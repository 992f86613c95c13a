/*
 * System description TLV (type 6) whose whole value is UTF-8 text. It is parsed from a TLV copy
 * that begins with its header, or built from a string whose UTF-8 byte count becomes the header
 * length, so that Write's output matches the header.
 */
using PcapDotNet.Packets.PnPtcp;
using System.Text;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpSystemDescription : Datagram
    {
        public LldpSystemDescription(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public LldpSystemDescription(string systemDescription) : base(new byte[0], 0, 0)
        {
            // Counts UTF-8 bytes rather than characters, so non-ASCII text gets a header length
            // that matches the bytes Write emits.
            int tlvLength = Encoding.UTF8.GetByteCount(systemDescription);
            TlvHeader = new PnPtcpTlvHeader(6, tlvLength); //len is the total length of the tlv minus 2 bytes
            Description = systemDescription;
        }

        public PnPtcpTlvHeader TlvHeader { get; private set; }

        /// <summary>
        /// 1-255 System Description: textual description of the system, e.g. hardware model and software version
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

            // A declared length that runs past the end of the buffer leaves Description null.
            if (Length < offset + TlvHeader.Length)
                return;

            Description = Encoding.UTF8.GetString(ReadBytes(offset, TlvHeader.Length));
            
        }
    }
}
