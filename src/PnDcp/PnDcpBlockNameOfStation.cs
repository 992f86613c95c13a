/*
 * Models a name-of-station block, either parsed from a payload or built for sending. Parsing reads
 * the block info, then decodes the DcpBlockLength minus 2 bytes after it as UTF-8 into
 * NameOfStation. Building stores a qualifier, the raw name bytes and whether the qualifier is to
 * be sent, with no buffer behind it.
 */
using System.Text;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockNameOfStation : Datagram
    {
        internal PnDcpBlockNameOfStation(DcpOption option, DcpDevicePropsSuboption suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            ParseBlocks();
        }
        /// <summary>
        /// NameOfStation and BlockInfo stay unset here; only NameOfStationBytes carries the name.
        /// </summary>
        public PnDcpBlockNameOfStation(DcpOption option, DcpDevicePropsSuboption suboption, ushort dcpBlockLength, ushort blockQualifier, byte[] nameOfStation, bool sendBlockQualifier)
            : base(null, 0, 0)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            BlockQualifier = blockQualifier;
            NameOfStationBytes = nameOfStation;
            SendBlockQualifier = sendBlockQualifier;
        }

        public DcpOption Option { get; set; }
        public DcpDevicePropsSuboption Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
        public ushort BlockInfo { get; set; }
        public ushort BlockQualifier { get; set; }
        public bool SendBlockQualifier { get; set; }
        public string NameOfStation { get; set; }
        public byte[] NameOfStationBytes { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);

            // No trimming is done, so any padding the payload holds stays in the name;
            // DcpBlockLength 12 gives a 10-byte name read from offset 2.
            byte[] data = ReadBytes(Offset.NameOfStation, DcpBlockLength - DataLength.BlockInfo);
            NameOfStation = Encoding.UTF8.GetString(data);
        }

        private static class DataLength
        {
            public const int BlockInfo = sizeof(ushort);
        }

        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int NameOfStation = DataLength.BlockInfo + BlockInfo;
        }
    }
}
