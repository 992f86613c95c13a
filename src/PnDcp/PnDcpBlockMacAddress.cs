using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// The payload starts directly with the MAC address; there is no block info before it.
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

        private static class Offset
        {
            public const int MacAddress = 0;
        }
    }
}
