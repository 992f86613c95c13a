/*
 * Parses a port configuration record from a byte array: a version byte and a port count byte, then
 * one 10-byte entry per port, each read by PortConfiguration at its own offset in the same array.
 * Both constructors parse at once, so all properties are set when construction returns.
 */
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IO-Link master port configuration record (index 0x00DD): version, port count, then one
    /// 10-byte entry per port. Entries that the data does not hold in full are left out.
    /// </summary>
    public class PortConfigurationRecord
    {
        private readonly byte[] data;

        public PortConfigurationRecord(byte[] data)
        {
            this.data = data;
            ParseBlocks();
        }

        public byte Version { get; private set; }

        public byte PortCount { get; private set; }

        /// <summary>
        /// Empty when PortCount is 0, and shorter than PortCount when the data ends early.
        /// </summary>
        public List<PortConfiguration> PortsConfiguration { get; private set; }

        private void ParseBlocks()
        {
            this.PortsConfiguration = new List<PortConfiguration>();
            int offsetData = 0;
            this.Version = this.data.ReadByte(offsetData);
            offsetData += sizeof(byte);
            this.PortCount = this.data.ReadByte(offsetData);
            offsetData += sizeof(byte);

            for (int i = 0; i < PortCount; i++)
            {
                // An entry is kept only if all 10 of its bytes lie in the array. For example, with
                // 21 bytes and PortCount 2, the entry at 2 ends at 12 and is kept, but the one at
                // 12 would end at 22, so the loop stops.
                if (offsetData + PortConfiguration.Size > this.data.Length)
                {
                    break;
                }

                this.PortsConfiguration.Add(new PortConfiguration(this.data, offsetData));
                offsetData += PortConfiguration.Size;
            }
        }
    }

    /// <summary>
    /// The configuration of one IO-Link master port: port mode, validation and backup, I/Q behaviour,
    /// port cycle time, then the expected vendor id (2) and device id (4).
    /// </summary>
    public class PortConfiguration
    {
        /// <summary>
        /// Equals the end of the last field: DeviceId at 6 plus its 4 bytes.
        /// </summary>
        public const int Size = 10;

        private readonly byte[] data;
        private readonly int offset;

        public PortConfiguration(byte[] data, int offset)
        {
            this.data = data;
            this.offset = offset;
            ParseBlocks();
        }

        public byte PortMode { get; private set; }

        public byte ValidationAndBackup { get; private set; }

        public byte IqBehaviour { get; private set; }

        public byte PortCycleTime { get; private set; }

        public ushort VendorId { get; private set; }

        public uint DeviceId { get; private set; }

        /// <summary>
        /// No bounds check happens here; PortConfigurationRecord builds an entry only when its 10
        /// bytes fit.
        /// </summary>
        private void ParseBlocks()
        {
            this.PortMode = this.data.ReadByte(this.offset + Offset.PortMode);
            this.ValidationAndBackup = this.data.ReadByte(this.offset + Offset.ValidationAndBackup);
            this.IqBehaviour = this.data.ReadByte(this.offset + Offset.IqBehaviour);
            this.PortCycleTime = this.data.ReadByte(this.offset + Offset.PortCycleTime);
            // The vendor id (bytes 4–5 of the entry) and the device id (bytes 6–9) are big-endian.
            this.VendorId = this.data.ReadUShort(this.offset + Offset.VendorId, Endianity.Big);
            this.DeviceId = this.data.ReadUInt(this.offset + Offset.DeviceId, Endianity.Big);
        }

        private static class Offset
        {
            public const int PortMode = 0;
            public const int ValidationAndBackup = 1;
            public const int IqBehaviour = 2;
            public const int PortCycleTime = 3;
            public const int VendorId = 4;
            public const int DeviceId = 6;
        }
    }
}
