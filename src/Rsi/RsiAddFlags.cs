/*
 * Unpacks an additional-flags byte into four fields and packs them back: bits 0 to 2 hold the
 * window size, and bits 4, 5 and 6 each hold one flag. Bits 3 and 7 are not kept.
 */
namespace PcapDotNet.Packets.Rsi
{
    public class RsiAddFlags
    {
        public RsiAddFlags(byte addFlags)
        {
            WindowSize = (RsiFlagsWindowSize)(addFlags & 0b111);
            Tack = (RsiFlagsTack)((addFlags & 0b10000) >> 4);
            MoreFrag = (RsiFlagsMoreFrag)((addFlags & 0b100000) >> 5);
            Notification = (RsiFlagsNotification)((addFlags & 0b1000000) >> 6);
        }

        /// <summary>
        /// For example, 0x35 gives WindowSize 5, Tack 1, MoreFrag 1 and Notification 0, which packs
        /// back to 0x35. Notification has no setter, so its value only comes from the constructor.
        /// </summary>
        public byte AddFlags => (byte)(
            (byte)WindowSize |
            ((byte)Tack << 4) |
            ((byte)MoreFrag << 5) |
            ((byte)Notification << 6));

        public RsiFlagsWindowSize WindowSize { get; set; }
        public RsiFlagsTack Tack { get; set; }
        public RsiFlagsMoreFrag MoreFrag { get; set; }
        public RsiFlagsNotification Notification { get; }
    }
}
