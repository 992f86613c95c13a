/*
 * Parses a full IP suite block. After the 2-byte block info come three IPv4 addresses: the
 * address, the subnet mask and the gateway. After those come as many DNS server addresses as fit
 * before DcpBlockLength. All values are read big-endian at offsets derived in the Offset class.
 */
using PcapDotNet.Packets.IpV4;
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockFullIpSuite : Datagram
    {
        internal PnDcpBlockFullIpSuite(DcpOption option, byte suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            ParseBlocks();
        }

        public DcpOption Option { get; set; }
        public byte Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
        public ushort BlockInfo { get; set; }
        public IpV4Address IpAddress { get; set; }
        public IpV4Address SubnetMask { get; set; }
        public IpV4Address StandardGateway { get; set; }
        public IpV4Address[] DnsAdresses { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            IpAddress = ReadIpV4Address(Offset.IpAddress, Endianity.Big);
            SubnetMask = ReadIpV4Address(Offset.SubnetMask, Endianity.Big);
            StandardGateway = ReadIpV4Address(Offset.StandardGateway, Endianity.Big);

            // DNS addresses start at 14 (2 + 3 * 4); with DcpBlockLength 22 the loop reads
            // addresses at 14 and 18 and stops at 22, and with DcpBlockLength 14 or less the array
            // is empty.
            int offset = Offset.DnsAddresses;
            List<IpV4Address> list = new List<IpV4Address>();
            while (DcpBlockLength - offset >= IpV4Address.SizeOf) // worst case wait for the end of the packet - check minimum of 4 bytes left (length of an IPv4 address)
            {
                list.Add(ReadIpV4Address(offset, Endianity.Big));
                offset += IpV4Address.SizeOf;
            }
            // A tail shorter than four bytes is ignored: with DcpBlockLength 20, one DNS address
            // is read at 14 and the last 2 bytes stay unread.
            DnsAdresses = list.ToArray();
        }

        private static class DataLength
        {
            public const int BlockInfo = sizeof(ushort);
        }

        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int IpAddress = BlockInfo + DataLength.BlockInfo;
            public const int SubnetMask = IpAddress + IpV4Address.SizeOf;
            public const int StandardGateway = SubnetMask + IpV4Address.SizeOf;
            public const int DnsAddresses = StandardGateway + IpV4Address.SizeOf;
        }
    }
}
