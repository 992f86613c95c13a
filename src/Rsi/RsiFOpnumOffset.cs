namespace PcapDotNet.Packets.Rsi
{
    public class RsiFOpnumOffset
    {
        public RsiFOpnumOffset(uint fOpnumOffset)
        {
            // Low 24 bits are the fragment offset, bits 24-28 the opnum (5 bits), and bits 29-31
            // the call sequence.
            Offset = fOpnumOffset & 0x00FFFFFF;
            OpNum = (RsiOpNum)((fOpnumOffset & 0x1F000000) >> 24);
            CallSequence = (byte)((fOpnumOffset & 0xE0000000) >> 29);
        }

        public RsiFOpnumOffset()
        {
        }

        /// <summary>
        /// Setters are not masked, so an Offset at or above 2^24 or an OpNum above 31 overlaps the
        /// neighbouring fields.
        /// </summary>
        public uint FOpnumOffset => Offset | ((uint)OpNum << 24) | ((uint)CallSequence << 29);

        public bool IsFirstFragment => Offset == 0;
        public uint Offset { get; set; }
        public RsiOpNum OpNum { get; set; }
        public byte CallSequence { get; set; }
    }
}
