/*
 * Represents an IP parameter block holding an address, a subnet mask and a gateway. The internal
 * constructor reads these as big-endian IPv4 addresses after the block info. The public
 * constructor builds a block to send from dotted strings and a block qualifier, with no buffer
 * behind it.
 */
using PcapDotNet.Packets.IpV4;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockIpParameter : Datagram
    {
        internal PnDcpBlockIpParameter(DcpOption option, DcpIpSuboption suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            ParseBlocks();
        }
        /// <summary>
        /// The three strings are turned into addresses by the IpV4Address string constructor;
        /// BlockInfo is left unset in this form.
        /// </summary>
        public PnDcpBlockIpParameter(DcpOption option, DcpIpSuboption suboption, ushort dcpBlockLength, ushort blockQualifier, string ipAddress, string subnetMask, string gateway, bool sendBlockQualifier = true)
            : base(null, 0, 0)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;


            BlockQualifier = blockQualifier;
            SendBlockQualifier = sendBlockQualifier;

            IpAddress = new IpV4Address(ipAddress);
            SubnetMask = new IpV4Address(subnetMask);
            StandardGateway = new IpV4Address(gateway);
        }

        public DcpOption Option { get; set; }
        public DcpIpSuboption Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
        public ushort BlockInfo { get; set; }
        public ushort BlockQualifier { get; set; }
        public IpV4Address IpAddress { get; set; }
        public IpV4Address SubnetMask { get; set; }
        public IpV4Address StandardGateway { get; set; }
        /// <summary>
        /// Set only by the building constructor, where it defaults to true; the parsing constructor
        /// leaves it false, and this class only stores it.
        /// </summary>
        public bool SendBlockQualifier { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            IpAddress = ReadIpV4Address(Offset.IpAddress, Endianity.Big);
            SubnetMask = ReadIpV4Address(Offset.SubnetMask, Endianity.Big);
            StandardGateway = ReadIpV4Address(Offset.StandardGateway, Endianity.Big);
        }

        private static class DataLength
        {
            public const int BlockInfo = sizeof(ushort);
        }

        /// <summary>
        /// Each IPv4 address takes IpV4Address.SizeOf bytes, four, so the fields lie at 2, 6 and 10
        /// and the parsed part spans 14 bytes.
        /// </summary>
        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int IpAddress = BlockInfo + DataLength.BlockInfo;
            public const int SubnetMask = IpAddress + IpV4Address.SizeOf;
            public const int StandardGateway = SubnetMask + IpV4Address.SizeOf;
        }
    }
}
