/*
 * Reads and writes a chassis-ID TLV: a 16-bit TLV header, one subtype byte, then the ID as UTF-8
 * text. Parsing runs in the buffer constructor. The value constructor builds the header and fields
 * over an empty buffer for Write to emit. The header length counts the subtype byte plus the text
 * bytes, and the parser uses it to limit how much text it reads.
 */
using System;
using System.Linq;
using System.Text;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpChassisSubtype : Datagram
    {
        public LldpChassisSubtype(byte[] buffer, int offset, int length) 
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public LldpChassisSubtype(byte chassisIdSubtype, string chassisId)
            : base(new byte[0], 0, 0)
        {
            // The TLV value length is the subtype byte plus the UTF-8 bytes that Write emits.
            int chassisIdSize = Encoding.UTF8.GetByteCount(chassisId) + sizeof(byte);
            TlvHeader = new PnPtcp.PnPtcpTlvHeader(1, chassisIdSize);
            ChassisIdSubtype = chassisIdSubtype;
            ChassisId = chassisId;
        }

        /// <summary>
        /// ChassisId TLV header
        /// </summary>
        public PnPtcp.PnPtcpTlvHeader TlvHeader { get; private set; }

        /// <summary>
        /// ChassisId Subtype
        /// </summary>
        public byte ChassisIdSubtype { get; private set; }

        /// <summary>
        /// ChassisId
        /// </summary>
        public string ChassisId { get; private set; }

        /// <summary>
        /// Emits the fields in the same order ParseBlocks reads them.
        /// </summary>
        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            buffer.Write(ref offset, ChassisIdSubtype);
            buffer.Write(ref offset, ChassisId, Encoding.UTF8);
        }

        /// <summary>
        /// Parses the Datagram.
        /// </summary>
        private void ParseBlocks()
        {
            int offset = 0;

            var tlvHeaderRaw = ReadUShort(offset, Endianity.Big);
            TlvHeader = new PnPtcp.PnPtcpTlvHeader(tlvHeaderRaw);
            offset += sizeof(ushort);

            ChassisIdSubtype = ReadBytes(offset, sizeof(byte)).First();
            offset += sizeof(byte);

            // subtract option length
            int chassisIdLength = Math.Max(0, Math.Min(TlvHeader.Length - sizeof(byte), Length - offset));
            ChassisId = Encoding.UTF8.GetString(ReadBytes(offset, chassisIdLength));
        }
    }
}
