/*
 * Models a DHCP client ID block in two forms. The internal constructor parses a received payload
 * into block info and a client ID string. The public constructor builds a block to send from a
 * qualifier and raw client ID bytes, with no buffer behind it. In the built form BlockInfo and
 * ClientId stay unset, and in the parsed form BlockQualifier and ClientIdBytes stay unset.
 */
using System.Text;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockDhcpClientId : Datagram
    {
        internal PnDcpBlockDhcpClientId(DcpOption option, DcpDhcpSuboption suboption, ushort dcpBlockLength, byte[] payload) : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            ParseBlocks();
        }
        /// <summary>
        /// With a null buffer there is nothing to parse, so ParseBlocks is not called and the
        /// values live only in the properties.
        /// </summary>
        public PnDcpBlockDhcpClientId(DcpOption option, DcpDhcpSuboption suboption, ushort dcpBlockLength, ushort blockQualifier, byte[] clientId) : base(null, 0, 0)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            BlockQualifier = blockQualifier;
            ClientIdBytes = clientId;
        }

        public DcpOption Option { get; set; }
        public DcpDhcpSuboption Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
        public ushort BlockInfo { get; set; }
        public ushort BlockQualifier { get; set; }
        public string ClientId { get; set; }
        public byte[] ClientIdBytes { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);

            // DcpBlockLength counts the 2-byte block info, which is subtracted to get the client ID
            // size. If the payload is shorter than that, the read fails.
            byte[] data = ReadBytes(Offset.ClientId, DcpBlockLength - DataLength.BlockInfo);
            // The decoded text loses its first three characters, so a decoded "abcXYZ" gives
            // ClientId "XYZ"; a decoded string shorter than three characters gives an empty
            // ClientId.
            if (Encoding.UTF8.GetString(data).Length >= 3)
                ClientId = Encoding.UTF8.GetString(data).Substring(3);
            else
                ClientId = string.Empty;
        }

        private static class DataLength
        {
            public const int BlockInfo = sizeof(ushort);
        }

        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int ClientId = BlockInfo + DataLength.BlockInfo;
        }
    }
}
