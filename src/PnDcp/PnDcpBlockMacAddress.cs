/*
 * Reads a MAC address from a block payload and keeps the header values passed in alongside it.
 */
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// The payload holds the 2-byte block info, then the MAC address.
    /// </summary>
    public class PnDcpBlockMacAddress : Datagram
    {
        internal PnDcpBlockMacAddress(DcpOption option, byte suboption, ushort dcpBlockLength, byte[] payload) : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            ParseBlocks();
        }
        public DcpOption Option { get; set; }
        public byte Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
        public MacAddress MacAddress { get; set; }

        private void ParseBlocks()
        {
            MacAddress = ReadMacAddress(Offset.MacAddress, Endianity.Big);
        }

        /// <summary>
        /// The block info at offset 0 is skipped and not stored, so the address is read starting at
        /// 2.
        /// </summary>
        private static class Offset
        {
            public const int MacAddress = 2;
        }
    }
}
