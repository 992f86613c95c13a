/*
 * Models an NME domain block, either parsed from a payload or built for sending from a qualifier
 * and raw UUID and name bytes. Parsing reads the block info, then a 16-byte UUID at offset 2,
 * converted big-endian to an RpcObjectUuid. It then reads the domain name as UTF-8 starting at
 * offset 18.
 */
using PcapDotNet.Packets.Rpc;
using System.Text;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockNmeDomain : Datagram
    {
        internal PnDcpBlockNmeDomain(DcpOption option, DcpNmeDomainSuboption suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            ParseBlocks();
        }
        /// <summary>
        /// Only the byte forms are set here; DomainUuid, DomainName and BlockInfo keep their
        /// defaults.
        /// </summary>
        public PnDcpBlockNmeDomain(DcpOption option, DcpNmeDomainSuboption suboption, ushort dcpBlockLength, ushort blockQualifier, byte[] domainUuid, byte[] domainName)
            : base(null, 0, 0)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;


            BlockQualifier = blockQualifier;
            DomainUuidBytes = domainUuid;
            DomainNameBytes = domainName;
        }

        public DcpOption Option { get; set; }
        public DcpNmeDomainSuboption Suboption { get; set; }
        public ushort BlockQualifier { get; set; }
        public ushort DcpBlockLength { get; set; }
        public ushort BlockInfo { get; set; }
        public RpcObjectUuid DomainUuid { get; set; }
        public byte[] DomainUuidBytes { get; set; }
        public string DomainName { get; set; }
        public byte[] DomainNameBytes { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            DomainUuidBytes = ReadBytes(Offset.DomainUuid, 16);
            DomainUuid = new RpcObjectUuid(DomainUuidBytes, Endianity.Big);
            // The name runs to the end of the datagram as measured by Length, not by
            // DcpBlockLength, so a 30-byte payload yields a 12-byte name.
            DomainNameBytes = ReadBytes(Offset.DomainName, Length - Offset.DomainName);
            DomainName = Encoding.UTF8.GetString(DomainNameBytes);
        }

        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int DomainUuid = BlockInfo + sizeof(ushort);
            public const int DomainName = DomainUuid + 16;
        }
    }
}
