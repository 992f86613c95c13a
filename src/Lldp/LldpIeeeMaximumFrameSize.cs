/*
 * Holds the IEEE maximum frame size organization-specific TLV: LldpDatagram supplies the decoded
 * header, organization code and subtype, ParseBlocks reads the single 2-byte value, and Write
 * emits header, three-byte code, subtype and value in that order.
 */
using System;
using PcapDotNet.Packets.PnPtcp;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpIeeeMaximumFrameSize : Datagram
    {
        public LldpIeeeMaximumFrameSize(byte[] buffer, int offset, int length, PnPtcpTlvHeader header, OrganizationCode organizationCode, IeeeSubtype subtype) : base(buffer, offset, length)
        {
            TlvHeader = header;
            OrganizationCode = organizationCode;
            Subtype = subtype;
            ParseBlocks();
        }

        public PnPtcpTlvHeader TlvHeader { get; private set; }

        public OrganizationCode OrganizationCode { get; private set; }
        public IeeeSubtype Subtype { get; private set; }

        public ushort MaxFrameSize { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            // Written as the low three big-endian bytes of the code, mirroring how LldpDatagram
            // reads it.
            byte[] organizationCodeBytes = BitConverter.GetBytes((int)OrganizationCode);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(organizationCodeBytes);
            byte[] organizationCodeBytes3 = new byte[3];
            Array.Copy(organizationCodeBytes, 1, organizationCodeBytes3, 0, 3);
            buffer.Write(ref offset, organizationCodeBytes3);
            buffer.Write(ref offset, (byte)Subtype);

            buffer.Write(ref offset, MaxFrameSize, Endianity.Big);
        }


        private void ParseBlocks()
        {
            int offset = 6;

            // A TLV shorter than 8 bytes leaves MaxFrameSize at 0; in a complete 8-byte TLV the
            // size is bytes 6 and 7, read big-endian.
            if (Length < offset + 2)
                return;

            MaxFrameSize = ReadUShort(offset, Endianity.Big);

        }
    }
}
