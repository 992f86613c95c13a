/*
 * Parses an NME CIM interface block that holds three 16-bit identifiers after the 2-byte block
 * info. Each identifier is exposed as its two separate bytes and also as a combined value. The
 * combined value is read big-endian from the high byte's offset.
 */
namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockNmeCimInterface : Datagram
    {
        internal PnDcpBlockNmeCimInterface(DcpOption option, DcpNmeDomainSuboption suboption, ushort dcpBlockLength, byte[] payload) : base(payload, 0, payload.Length)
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
        public byte VendorIdHigh { get; set; }
        public byte VendorIdLow { get; set; }
        public ushort VendorId { get; set; }
        public byte DeviceIdHigh { get; set; }
        public byte DeviceIdLow { get; set; }
        public ushort DeviceId { get; set; }
        public byte InstanceIdHigh { get; set; }
        public byte InstanceIdLow { get; set; }
        public ushort InstanceId { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            VendorIdHigh = ReadByte(Offset.VendorIdHigh);
            VendorIdLow = ReadByte(Offset.VendorIdLow);
            // A big-endian read at the high byte's offset gives High * 256 + Low, e.g. bytes 0x12
            // then 0x34 give VendorId 0x1234; the device and instance IDs are formed the same way.
            VendorId = ReadUShort(Offset.VendorIdHigh, Endianity.Big);
            DeviceIdHigh = ReadByte(Offset.DeviceIdHigh);
            DeviceIdLow = ReadByte(Offset.DeviceIdLow);
            DeviceId = ReadUShort(Offset.DeviceIdHigh, Endianity.Big);
            InstanceIdHigh = ReadByte(Offset.InstanceIdHigh);
            InstanceIdLow = ReadByte(Offset.InstanceIdLow);
            InstanceId = ReadUShort(Offset.InstanceIdHigh, Endianity.Big);
        }

        /// <summary>
        /// The vendor ID occupies bytes 2-3, the device ID bytes 4-5 and the instance ID bytes 6-7,
        /// each with the high byte first, so the parsed fields span 8 bytes.
        /// </summary>
        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int VendorIdHigh = BlockInfo + sizeof(ushort);
            public const int VendorIdLow = BlockInfo + sizeof(ushort) + 1;
            public const int DeviceIdHigh = BlockInfo + sizeof(ushort) + 2;
            public const int DeviceIdLow = BlockInfo + sizeof(ushort) + 3;
            public const int InstanceIdHigh = BlockInfo + sizeof(ushort) + 4;
            public const int InstanceIdLow = BlockInfo + sizeof(ushort) + 5;
        }
    }
}
