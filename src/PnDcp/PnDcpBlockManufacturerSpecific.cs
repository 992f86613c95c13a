/*
 * Parses a manufacturer-specific block: after the 2-byte block info it reads DcpBlockLength minus
 * 2 bytes, decodes them as UTF-8 and cleans the text into DeviceVendorValue.
 */
using System;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockManufacturerSpecific : Datagram
    {
        internal PnDcpBlockManufacturerSpecific(DcpOption option, byte suboption, ushort dcpBlockLength, byte[] payload)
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
        public string DeviceVendorValue { get; set; }

        private void ParseBlocks()
        {
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            // DcpBlockLength includes the block info, so DcpBlockLength 10 yields 8 bytes of
            // vendor text starting at offset 2.
            byte[] data = ReadBytes(Offset.DeviceVendorValue, DcpBlockLength - DataLength.BlockInfo);
            DeviceVendorValue = ValidateString(System.Text.Encoding.UTF8.GetString(data));
        }

        /// <summary>
        /// Removes every NUL character, then trims surrounding whitespace, so "ABC\0\0 " becomes
        /// "ABC".
        /// </summary>
        private string ValidateString(string originalString)
        {
            return originalString.Replace("\0", string.Empty).Trim();
        }

        private static class DataLength
        {
            public const int BlockInfo = sizeof(ushort);
        }

        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int DeviceVendorValue = BlockInfo + DataLength.BlockInfo;
        }
    }
}
