/*
 * Reads and writes a TLV that holds two 16-bit big-endian values, a capability mask and an
 * enabled-capability mask, after a 16-bit TLV header. The buffer constructor parses all three at
 * once. The value constructor builds them over an empty buffer, so those values can only go out
 * through Write, not through Datagram reads.
 */
namespace PcapDotNet.Packets.Lldp
{
    public class LldpCapabilities : Datagram
    {
        public LldpCapabilities(byte[] buffer, int offset, int length) 
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public LldpCapabilities(ushort capability, ushort enabledCapability)
            : base(new byte[0], 0, 0)
        {
            // The value length is 4 because two ushort fields follow the header.
            TlvHeader = new PnPtcp.PnPtcpTlvHeader(7, sizeof(ushort) * 2);
            Capability = capability;
            EnabledCapability = enabledCapability;
        }

        /// <summary>
        /// Capabilities TLV header
        /// </summary>
        public PnPtcp.PnPtcpTlvHeader TlvHeader { get; private set; }

        /// <summary>
        /// System Capabilities
        /// </summary>
        public ushort Capability { get; private set; }

        /// <summary>
        /// Enabled Capabilities
        /// </summary>
        public ushort EnabledCapability { get; private set; }

        /// <summary>
        /// Writes the header, then both values big-endian, in the order ParseBlocks reads them; the
        /// caller must size the buffer.
        /// </summary>
        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            buffer.Write(ref offset, Capability, Endianity.Big);
            buffer.Write(ref offset, EnabledCapability, Endianity.Big);
        }

        /// <summary>
        /// Parses the Datagram.
        /// </summary>
        private void ParseBlocks()
        {
            int offset = 0;

            // The header is one big-endian ushort at offset 0, and the two values follow at
            // offsets 2 and 4.
            ushort tlvHeaderRaw = ReadUShort(offset, Endianity.Big);
            TlvHeader = new PnPtcp.PnPtcpTlvHeader(tlvHeaderRaw);
            offset += sizeof(ushort);

            Capability = ReadUShort(offset, Endianity.Big);
            offset += sizeof(ushort);

            EnabledCapability = ReadUShort(offset, Endianity.Big);
        }
    }
}
