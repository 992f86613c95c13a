/*
 * Parses an NME name block: the 2-byte block info, then a 16-byte UUID at offset 2, kept both as
 * raw bytes and as an RpcObjectUuid read big-endian.
 */
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockNmeName : Datagram
    {
        internal PnDcpBlockNmeName(DcpOption option, DcpNmeDomainSuboption suboption, ushort dcpBlockLength, byte[] payload) : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            ParseBlocks();
        }

        public DcpOption Option { get; set; }
        public DcpNmeDomainSuboption Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
        public ushort BlockInfo { get; set; }
        public RpcObjectUuid NameUuid { get; set; }
        public byte[] NameUuidBytes { get; set; }
        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            // The UUID length is fixed at 16 bytes whatever DcpBlockLength says, and nothing after
            // offset 18 is read.
            NameUuidBytes = ReadBytes(Offset.NameUuid, 16);
            NameUuid = new RpcObjectUuid(NameUuidBytes, Endianity.Big);
        }

        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int NameUuid = BlockInfo + sizeof(ushort);
        }
    }
}
