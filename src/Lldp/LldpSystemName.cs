/*
 * System name TLV (type 5) holding UTF-8 text: parsed from a TLV copy that starts with its header,
 * or built from a string whose UTF-8 byte count becomes the header length.
 */
using PcapDotNet.Packets.PnPtcp;
using System.Text;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpSystemName : Datagram
    {
        public LldpSystemName(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public LldpSystemName(string systemName) : base(new byte[0], 0, 0)
        {
            // Byte count rather than character count, because Write emits UTF-8; e.g. a
            // 4-character ASCII name gives length 4 and a 6-byte TLV.
            int tlvLength = Encoding.UTF8.GetByteCount(systemName);
            TlvHeader = new PnPtcpTlvHeader(5, tlvLength); //len is the total length of the tlv minus 2 bytes
            SystemName = systemName;
        }

        public PnPtcpTlvHeader TlvHeader { get; private set; }

        /// <summary>
        /// 1-255 System Name: SNMP administrative string (contains the hostname)
        /// </summary>
        public string SystemName { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            buffer.Write(ref offset, SystemName, Encoding.UTF8);
        }


        private void ParseBlocks()
        {
            int offset = 0;

            ushort tlvTypeLength = ReadUShort(offset, Endianity.Big);
            TlvHeader = new PnPtcpTlvHeader(tlvTypeLength);
            offset += 2;

            // When fewer bytes follow the header than it declares, SystemName stays null.
            if (Length < offset + TlvHeader.Length)
                return;

            SystemName = Encoding.UTF8.GetString(ReadBytes(offset, TlvHeader.Length));
            
        }
    }
}
