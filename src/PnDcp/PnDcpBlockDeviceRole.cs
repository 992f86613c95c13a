/*
 * Parses a device role block: the 2-byte block info, a one-byte role detail at offset 2, and a
 * reserved byte at offset 3 when the payload has one.
 */
using System;
using System.Linq;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockDeviceRole : Datagram
    {
        internal PnDcpBlockDeviceRole(DcpOption option, byte suboption, ushort dcpBlockLength, byte[] payload)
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
        public ushort BlockInfo { get; set; }
        public byte DeviceRoleDetails { get; set; }
        public byte Reserved { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            DeviceRoleDetails = ReadBytes(Offset.DeviceRoleDetails, DataLength.DeviceRoleDetails).FirstOrDefault();

            // The reserved byte is read only when the buffer holds more than 3 bytes; with exactly
            // 3 bytes no read is attempted and Reserved keeps its default of 0.
            if (Buffer.Length > Offset.Reserved)
                Reserved = ReadBytes(Offset.Reserved, DataLength.Reserved).FirstOrDefault();
        }

        private static class DataLength
        {
            public const int DeviceRoleDetails = sizeof(byte);
            public const int Reserved = sizeof(byte);
        }

        /// <summary>
        /// Fields follow one another: block info at 0-1, role details at 2, reserved at 3.
        /// </summary>
        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int DeviceRoleDetails = BlockInfo + sizeof(ushort);
            public const int Reserved = DeviceRoleDetails + DataLength.DeviceRoleDetails;
        }
    }
}
