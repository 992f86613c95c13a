/*
 * Splits a PDU type byte into a low-nibble type and a high-nibble version, and rejoins them; for
 * example, 0x25 gives type 5 and version 2.
 */
namespace PcapDotNet.Packets.Rsi
{
    public class RsiPduType
    {
        public RsiPduType(byte pduType)
        {
            Type = (RsiPduTypeType)(pduType & 0b1111);
            Version = (RsiPduTypeVersion)((pduType & 0b11110000) >> 4);
        }

        public byte PduType => (byte)((byte)Type | ((byte)Version << 4));

        public RsiPduTypeType Type { get; set; }
        public RsiPduTypeVersion Version { get; set; }
    }
}
