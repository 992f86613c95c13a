using System.Linq;
using PcapDotNet.Packets.IpV4;
using PcapDotNet.Packets.PnPtcp;

namespace PcapDotNet.Packets.Lldp
{
    /// <summary>
    /// Represents the management address information
    /// </summary>
    public class LldpManagementAddress : Datagram
    {
        /// <summary>
        /// Parses a management address TLV.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        public LldpManagementAddress(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Builder for an IPv4 management address; the TLV length counts the address string length
        /// byte, the address string, the interface subtype and number (5), the OID length byte and the OID.
        /// </summary>
        public LldpManagementAddress(byte addressLength, byte addressSubtype, string address, byte interfaceSubtype,
            uint interfaceNumber, byte oidLength, byte[] objectIdentifier) : base(new byte[0], 0, 0)
        {
            TlvHeader = new PnPtcpTlvHeader(8, 1 + addressLength + 5 + 1 + oidLength);
            AddressStringLength = addressLength;
            AddressSubtype = addressSubtype;
            // The address string must parse as IPv4; only 4 address bytes are ever read or
            // written.
            ManagementAddress = new IpV4Address(address);
            InterfaceSubtype = interfaceSubtype;
            InterfaceNumber = interfaceNumber;
            OidStringLength = oidLength;
            ObjectIdentifier = objectIdentifier;
        }

        /// <summary>
        /// 2byte TLV Header of this TLV
        /// </summary>
        public PnPtcpTlvHeader TlvHeader { get; private set; }

        /// <summary>
        /// 1byte Address string length
        /// </summary>
        public byte AddressStringLength { get; private set; }

        /// <summary>
        /// 1byte Address subtype: 0x01=IPv4, 0x02=IPv6 and 0x06=802.
        /// </summary>
        public byte AddressSubtype { get; private set; }

        /// <summary>
        /// 4/16bytes Address: IP address
        /// </summary>
        public IpV4Address ManagementAddress { get; private set; }

        public byte InterfaceSubtype { get; private set; }

        /// <summary>
        /// 4bytes Interface number: interface number according to subtype
        /// </summary>
        public uint InterfaceNumber { get; private set; }

        /// <summary>
        /// 1byte OID string length: Fixed to 0x00 if it is unknown
        /// </summary>
        public byte OidStringLength { get; private set; }

        /// <summary>
        /// 1-128bytes OID: OID final address
        /// </summary>
        public byte[] ObjectIdentifier { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            buffer.Write(ref offset, AddressStringLength);
            buffer.Write(ref offset, AddressSubtype);
            buffer.Write(ref offset, ManagementAddress, Endianity.Big);
            buffer.Write(ref offset, InterfaceSubtype);
            buffer.Write(ref offset, InterfaceNumber, Endianity.Big);
            buffer.Write(ref offset, OidStringLength);
            // ObjectIdentifier must be set when writing; OidStringLength is written as given and
            // not checked against it.
            buffer.Write(ref offset, ObjectIdentifier);

        } 


        private void ParseBlocks()
        {
            int offset = 0;
            ushort tlvTypeLength = ReadUShort(offset, Endianity.Big);
            TlvHeader = new PnPtcpTlvHeader(tlvTypeLength);
            offset += 2;

            // Needs the 12 fixed bytes: 1 length, 1 subtype, 4 address, 1 interface subtype, 4
            // interface number and 1 OID length.
            if (Length < offset + 12)
                return;

            AddressStringLength = ReadBytes(offset, 1).First();
            offset++;
            AddressSubtype = ReadBytes(offset, 1).First();
            offset++;
            ManagementAddress = ReadIpV4Address(offset, Endianity.Big);
            // The address string length counts the subtype byte and the address.
            offset += AddressStringLength - 1;
            InterfaceSubtype = ReadBytes(offset,1).First();
            offset++;
            InterfaceNumber = ReadUInt(offset, Endianity.Big);
            offset += 4;
            OidStringLength = ReadBytes(offset,1).First();
            offset++;
            // If the OID overruns the TLV, ObjectIdentifier stays null while the other fields keep
            // their parsed values.
            if (Length - offset < OidStringLength)
                return;
            ObjectIdentifier = ReadBytes(offset, OidStringLength);
        }

    }

}
