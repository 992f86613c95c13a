/*
 * Holds the IEEE MAC/PHY configuration organization-specific TLV: the constructor stores the
 * header, code and subtype already decoded by LldpDatagram, ParseBlocks reads the value fields
 * from the TLV copy, and Write serializes the header, code, subtype and fields back in wire order.
 */
using System;
using System.Linq;
using PcapDotNet.Packets.PnPtcp;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpIeeeMacPhyConfiguration : Datagram
    {
        public LldpIeeeMacPhyConfiguration(byte[] buffer, int offset, int length, PnPtcpTlvHeader header, OrganizationCode organizationCode, IeeeSubtype subtype) : base(buffer, offset, length)
        {
            TlvHeader = header;
            OrganizationCode = organizationCode;
            Subtype = subtype;
            ParseBlocks();
        }

        public PnPtcpTlvHeader TlvHeader { get; private set; }

        public OrganizationCode OrganizationCode { get; private set; }
        public IeeeSubtype Subtype { get; private set; }

        public byte AutoNegotiationSupport { get; private set; }
        public ushort AutoNegotiationCapability { get; private set; }
        public ushort InverseAutoNegotiationCapability { get; private set; }
        public ushort MauType { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            // The code is turned into four big-endian bytes and the leading one is dropped, the
            // inverse of how LldpDatagram reads it; e.g. 0x00AABBCC is written as AA BB CC.
            byte[] organizationCodeBytes = BitConverter.GetBytes((int)OrganizationCode);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(organizationCodeBytes);
            byte[] organizationCodeBytes3 = new byte[3];
            Array.Copy(organizationCodeBytes, 1, organizationCodeBytes3, 0, 3);
            buffer.Write(ref offset, organizationCodeBytes3);
            buffer.Write(ref offset, (byte)Subtype);
            buffer.Write(ref offset, AutoNegotiationSupport);
            buffer.Write(ref offset, AutoNegotiationCapability, Endianity.Big);
            buffer.Write(ref offset, MauType, Endianity.Big);
        }


        private void ParseBlocks()
        {
            // The value starts after the 2-byte header, the 3-byte code and the subtype byte.
            int offset = 6;

            // Five value bytes are needed, one support byte and two 2-byte fields; a shorter TLV
            // leaves all of them at 0.
            if (Length < offset + 5)
                return;

            AutoNegotiationSupport = ReadBytes(offset, 1).First();
            offset++;
            AutoNegotiationCapability = ReadUShort(offset, Endianity.Big);
            offset += 2;
            MauType = ReadUShort(offset, Endianity.Big);
            offset += 2;


        }

    }
}
