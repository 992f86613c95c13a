/*
 * Profinet measured-delay organization-specific TLV with five 32-bit big-endian fields. There is
 * only a parsing constructor: LldpDatagram passes the header, code and subtype it decoded, and
 * ParseBlocks reads the fields from index 6. Write emits the stored header, the three-byte code,
 * the subtype and the five fields in the same order they were read.
 */
using System;
using PcapDotNet.Packets.PnPtcp;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpProfinetMeasuredDelay : Datagram
    {
        public LldpProfinetMeasuredDelay(byte[] buffer, int offset, int length, PnPtcpTlvHeader header, OrganizationCode organizationCode, ProfinetSubtype subtype) : base(buffer, offset, length)
        {
            TlvHeader = header;
            OrganizationCode = organizationCode;
            Subtype = subtype;
            ParseBlocks();
        }

        public PnPtcpTlvHeader TlvHeader { get; private set; }

        public OrganizationCode OrganizationCode { get; private set; }
        public ProfinetSubtype Subtype { get; private set; }
        public uint RxDelayLocal { get; private set; }
        public uint RxDelayRemote { get; private set; }
        public uint TxDelayLocal { get; private set; }
        public uint TxDelayRemote { get; private set; }
        public uint CableDelayLocal { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            // The code is encoded the same way as in the other organization-specific TLVs: its
            // big-endian bytes with the leading byte dropped.
            byte[] organizationCodeBytes = BitConverter.GetBytes((int)OrganizationCode);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(organizationCodeBytes);
            byte[] organizationCodeBytes3 = new byte[3];
            Array.Copy(organizationCodeBytes, 1, organizationCodeBytes3, 0, 3);
            buffer.Write(ref offset, organizationCodeBytes3);
            buffer.Write(ref offset, (byte)Subtype);

            buffer.Write(ref offset, RxDelayLocal, Endianity.Big);
            buffer.Write(ref offset, RxDelayRemote, Endianity.Big);
            buffer.Write(ref offset, TxDelayLocal, Endianity.Big);
            buffer.Write(ref offset, TxDelayRemote, Endianity.Big);
            buffer.Write(ref offset, CableDelayLocal, Endianity.Big);

        }


        private void ParseBlocks()
        {
            int offset = 6;

            // Five 4-byte fields need 20 bytes after the 6-byte prefix, so the TLV must be at
            // least 26 bytes; a shorter one leaves every delay at 0 rather than filling only some.
            if (Length < offset + 20)
                return;

            RxDelayLocal = ReadUInt(offset, Endianity.Big);
            offset += 4;
            RxDelayRemote = ReadUInt(offset, Endianity.Big);
            offset += 4;
            TxDelayLocal = ReadUInt(offset, Endianity.Big);
            offset += 4;
            TxDelayRemote = ReadUInt(offset, Endianity.Big);
            offset += 4;
            CableDelayLocal = ReadUInt(offset, Endianity.Big);
            offset += 4;


        }
    }
}
