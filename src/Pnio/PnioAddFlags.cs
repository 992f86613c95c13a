/*
 * Wraps the add-flags byte of an alarm header. WindowSize is the low nibble and Tack is the high
 * nibble, and both are read by shifting and then masking.
 */
namespace PcapDotNet.Packets.Pnio {
    public class PnioAddFlags {
        private byte addFlags;

        public PnioAddFlags(byte addFlags) {
            this.addFlags = addFlags;
        }

        public byte Value => addFlags;

        public int WindowSize => GetData(Offset.WindowSize, BitMask.WindowSize);

        public int Tack => GetData(Offset.Tack, BitMask.Tack);

        /// <summary>
        /// Example: 0x31 gives WindowSize 0x31 &amp; 0x0F = 1, and Tack (0x31 &gt;&gt; 4) &amp;
        /// 0x0F = 3.
        /// </summary>
        private int GetData(int offset, int bitMask) {
            return (addFlags >> offset) & bitMask;
        }

        private static class BitMask {
            public const int WindowSize = 0x0F;
            public const int Tack = 0x0F;
        }

        private static class Offset {
            public const int WindowSize = 0;
            public const int Tack = 4;
        }
    }
}
