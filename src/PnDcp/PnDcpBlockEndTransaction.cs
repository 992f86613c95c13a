/*
 * Represents an end-of-transaction control block, either parsed from a payload or built with a
 * given block qualifier for sending.
 */
namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockEndTransaction : Datagram
    {
        internal PnDcpBlockEndTransaction(DcpOption option, DcpControlSuboption suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            ParseBlocks();
        }

        /// <summary>
        /// Builds the block with no underlying buffer, so the qualifier lives only in the property.
        /// </summary>
        public PnDcpBlockEndTransaction(DcpOption option, DcpControlSuboption suboption, ushort dcpBlockLength, ushort blockQualifier)
            : base(null, 0, 0)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;

            BlockQualifier = blockQualifier;
        }

        public DcpOption Option { get; set; }
        public DcpControlSuboption Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
        public ushort BlockQualifier { get; set; }

        private void ParseBlocks()
        {
            BlockQualifier = ReadUShort(Offset.BlockQualifier, Endianity.Big);
        }

        /// <summary>
        /// Unlike most blocks here, the qualifier sits at offset 0 with no block info before it.
        /// </summary>
        private static class Offset
        {
            public const int BlockQualifier = 0;
        }
    }
}
