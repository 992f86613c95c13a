/*
 * Parses a device ID block: the constructor records the header values passed in, then reads two
 * big-endian 16-bit values from the payload.
 */
namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockDeviceId : Datagram
    {
        internal PnDcpBlockDeviceId(DcpOption option, byte suboption, ushort dcpBlockLength, byte[] payload)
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
        public ushort VendorId { get; set; }
        public ushort DeviceId { get; set; }

        private void ParseBlocks()
        {
            VendorId = ReadUShort(Offset.VendorId, Endianity.Big);
            DeviceId = ReadUShort(Offset.DeviceId, Endianity.Big);
        }

        /// <summary>
        /// The 2-byte block info at offset 0 is skipped and not stored, so the vendor ID sits at
        /// bytes 2-3 and the device ID at bytes 4-5.
        /// </summary>
        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int VendorId = BlockInfo + sizeof(ushort);
            public const int DeviceId = VendorId + sizeof(ushort);
        }
    }
}
