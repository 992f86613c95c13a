/*
 * Profinet port status organization-specific TLV holding two 16-bit big-endian status words. It is
 * either parsed from a TLV copy given by LldpDatagram or built from the two values. Write emits
 * the header, three-byte code, subtype and both words.
 */
using System;
using PcapDotNet.Packets.PnPtcp;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpProfinetPortStatus : Datagram
    {
        public LldpProfinetPortStatus(byte[] buffer, int offset, int length, PnPtcpTlvHeader header, OrganizationCode organizationCode, ProfinetSubtype subtype) : base(buffer, offset, length)
        {
            TlvHeader = header;
            OrganizationCode = organizationCode;
            Subtype = subtype;
            ParseBlocks();
        }

        public LldpProfinetPortStatus(ushort rtClass2PortStatus, ushort rtClass3PortStatus) : base(new byte[0], 0, 0)
        {
            // Length 8 counts 3 code bytes, 1 subtype byte and two 2-byte status words; with the 2
            // header bytes, the TLV takes 10 bytes.
            TlvHeader = new PnPtcpTlvHeader(0x7f, 8);
            OrganizationCode = OrganizationCode.Profinet;
            Subtype = ProfinetSubtype.PortStatus;
            RtClass2PortStatus = rtClass2PortStatus;
            RtClass3PortStatus = rtClass3PortStatus;
        }

        public PnPtcpTlvHeader TlvHeader { get; private set; }
        public OrganizationCode OrganizationCode { get; private set; }
        public ProfinetSubtype Subtype { get; private set; }
        public ushort RtClass2PortStatus { get; private set; }
        public ushort RtClass3PortStatus { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            // Turns the code into big-endian bytes and keeps the last three, the inverse of how
            // LldpDatagram reads it.
            byte[] organizationCodeBytes = BitConverter.GetBytes((int)OrganizationCode);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(organizationCodeBytes);
            byte[] organizationCodeBytes3 = new byte[3];
            Array.Copy(organizationCodeBytes, 1, organizationCodeBytes3, 0, 3);
            buffer.Write(ref offset, organizationCodeBytes3);
            buffer.Write(ref offset, (byte)Subtype);

            buffer.Write(ref offset, RtClass2PortStatus, Endianity.Big);
            buffer.Write(ref offset, RtClass3PortStatus, Endianity.Big);

        }


        private void ParseBlocks()
        {
            int offset = 6;

            // Both words sit at bytes 6 to 9, so a TLV shorter than 10 bytes leaves both at 0.
            if (Length < offset + 4)
                return;

            RtClass2PortStatus = ReadUShort(offset, Endianity.Big);
            offset += 2;
            RtClass3PortStatus = ReadUShort(offset, Endianity.Big);
            offset += 2;


        }
    }
}
