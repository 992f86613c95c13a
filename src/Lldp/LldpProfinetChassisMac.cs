/*
 * Profinet chassis MAC organization-specific TLV: LldpDatagram supplies the decoded header, code
 * and subtype, and ParseBlocks reads the MAC from the value. The string constructor fills the same
 * fields so that Write can emit the TLV.
 */
using System;
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.PnPtcp;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpProfinetChassisMac : Datagram
    {
        public LldpProfinetChassisMac(byte[] buffer, int offset, int length, PnPtcpTlvHeader header, OrganizationCode organizationCode, ProfinetSubtype subtype) : base(buffer, offset, length)
        {
            TlvHeader = header;
            OrganizationCode = organizationCode;
            Subtype = subtype;
            ParseBlocks();
        }

        public LldpProfinetChassisMac(string chassisMac) : base(new byte[0], 0, 0)
        {
            // Type 0x7F marks an organization-specific TLV; the length of 10 covers 3 code bytes,
            // 1 subtype byte and the 6-byte MAC.
            TlvHeader = new PnPtcpTlvHeader(0x7F,10);
            OrganizationCode = OrganizationCode.Profinet;
            Subtype = ProfinetSubtype.ChassisMac;
            ChassisMac = new MacAddress(chassisMac);

        }


        public PnPtcpTlvHeader TlvHeader { get; private set; }

        public OrganizationCode OrganizationCode { get; private set; }
        public ProfinetSubtype Subtype { get; private set; }
        public MacAddress ChassisMac { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            // Keeps the low three bytes of the code in big-endian order, matching how LldpDatagram
            // reads them.
            byte[] organizationCodeBytes = BitConverter.GetBytes((int)OrganizationCode);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(organizationCodeBytes);
            byte[] organizationCodeBytes3 = new byte[3];
            Array.Copy(organizationCodeBytes, 1, organizationCodeBytes3, 0, 3);
            buffer.Write(ref offset, organizationCodeBytes3);
            buffer.Write(ref offset, (byte)Subtype);

            buffer.Write(ref offset, ChassisMac, Endianity.Big);
            
        }


        private void ParseBlocks()
        {
            int offset = 6;

            // The MAC occupies bytes 6 to 11, so a TLV under 12 bytes leaves ChassisMac at its
            // default.
            if (Length < offset + 6)
                return;

            ChassisMac = ReadMacAddress(offset, Endianity.Big);

        }
    }
}
