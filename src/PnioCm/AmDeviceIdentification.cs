
/*
 * Reads four big-endian ushorts in the constructor: Organization at 0, VendorId at 2, DeviceId at
 * 4 and DeviceSubId at 6.
 */
namespace PcapDotNet.Packets.PnioCm {
    public class AmDeviceIdentification : Datagram {
        public AmDeviceIdentification(byte[] buffer, int offset, int length) : base(buffer, offset, length) {
            ParseBlocks();
        }

        public ushort DeviceSubId { get; private set; }
        public ushort DeviceId { get; private set; }
        public ushort VendorId {get; private set; }
        public ushort Organization { get; private set; }

        /// <summary>
        /// The reads go through Buffer with raw offsets, so they count from the start of the whole
        /// array, not from StartOffset. The Am information parsers pass a fresh 8-byte copy at
        /// offset 0, where the two coincide.
        /// </summary>
        private void ParseBlocks() {
            DeviceSubId = Buffer.ReadUShort(Offset.DeviceSubId, Endianity.Big);
            DeviceId = Buffer.ReadUShort(Offset.DeviceId, Endianity.Big);
            VendorId = Buffer.ReadUShort(Offset.VendorId, Endianity.Big);
            Organization = Buffer.ReadUShort(Offset.Organization, Endianity.Big);
        }

        private static class Offset {
            public const int Organization = 0;
            public const int VendorId = 2;
            public const int DeviceId = 4;
            public const int DeviceSubId = 6;
        }
    }
}
