/*
 * Parses an NME parameter UUID block: the block info at 0, then 16 bytes at offset 2, kept as raw
 * bytes and also converted big-endian into an RpcObjectUuid.
 */
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockNmeParameterUuid : Datagram
    {
        internal PnDcpBlockNmeParameterUuid(DcpOption option, DcpNmeDomainSuboption suboption, ushort dcpBlockLength, byte[] payload) : base(payload, 0, payload.Length)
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
        public RpcObjectUuid ParameterUuid { get; set; }
        public byte[] ParameterUuidBytes { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            // The read length is fixed at 16 and does not depend on DcpBlockLength, so the parsed
            // part always spans 18 bytes.
            ParameterUuidBytes = ReadBytes(Offset.ParameterUuid, 16);
            ParameterUuid = new RpcObjectUuid(ParameterUuidBytes, Endianity.Big);
        }

        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int ParameterUuid = BlockInfo + sizeof(ushort);
        }
    }
}
