/*
 * Parses a device instance block. After recording the header values passed in, the constructor
 * reads the 2-byte block info and then two single bytes at offsets 2 and 3. It combines those two
 * bytes into one 16-bit number.
 */
using System;
using System.Linq;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockDeviceInstance : Datagram
    {
        internal PnDcpBlockDeviceInstance(DcpOption option, DcpDevicePropsSuboption suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            ParseBlocks();
        }

        public DcpOption Option { get; set; }
        public DcpDevicePropsSuboption Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
        public ushort BlockInfo { get; set; }
        public ushort BlockQualifier { get; set; }
        public byte DeviceInstanceHigh { get; set; }
        public byte DeviceInstanceLow { get; set; }
        public ushort DeviceInstance { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            DeviceInstanceHigh = ReadBytes(Offset.DeviceInstanceHigh, 1).FirstOrDefault();
            DeviceInstanceLow = ReadBytes(Offset.DeviceInstanceLow, 1).FirstOrDefault();

            // BitConverter follows host byte order, so the array is built low-first on
            // little-endian hosts and high-first otherwise; either way the result is High * 256 +
            // Low, e.g. High 0x01 and Low 0x02 give 0x0102 = 258.
            if (BitConverter.IsLittleEndian)
                DeviceInstance = BitConverter.ToUInt16(new byte[] { DeviceInstanceLow, DeviceInstanceHigh }, 0);
            else
                DeviceInstance = BitConverter.ToUInt16(new byte[] { DeviceInstanceHigh, DeviceInstanceLow }, 0);
        }

        private static class DataLength
        {
            public const int BlockInfo = sizeof(ushort);
        }

        /// <summary>
        /// The high byte follows the block info directly, at 2, and the low byte is at 3.
        /// </summary>
        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int DeviceInstanceHigh = DataLength.BlockInfo;
            public const int DeviceInstanceLow = DataLength.BlockInfo + 1;
        }
    }
}
