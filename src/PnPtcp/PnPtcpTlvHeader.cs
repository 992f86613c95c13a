/*
 * Packs and unpacks a 16-bit TLV header word. The top 7 bits hold the type (shift 9, mask 0x7F)
 * and the low 9 bits hold the length (mask 0x1FF). The ushort constructor splits a raw word
 * through ParseBlocks, while the other constructor takes both values directly. Write packs the
 * values back big-endian and advances the caller's offset by 2.
 */
namespace PcapDotNet.Packets.PnPtcp {
    public class PnPtcpTlvHeader {
        private ushort headerData;
        private int type;
        private int length;

        public PnPtcpTlvHeader(ushort headerData) {
            this.headerData = headerData;
            ParseBlocks();
        }

        public PnPtcpTlvHeader(int type, int length) {
            Type = type;
            Length = length;
        }

        public int Type {
            get {
                return type;
            }
            private set {
                this.type = value;
            }
        }

        public int Length {
            get {
                return length;
            }
            private set {
                this.length = value;
            }
        }

        private void ParseBlocks() {
            Type = GetData(Offset.Type, BitMask.Type);
            Length = GetData(Offset.Length, BitMask.Length);
        }

        public void Write(byte[] buffer, ref int offset) {
            // Example: Type 3 and Length 20 give (3 << 9) | 20 = 1556, which is 0x0614 on the
            // wire.
            ushort value = (ushort)((Type << Offset.Type) | (Length << Offset.Length));
            buffer.Write(offset, value, Endianity.Big);
            offset += 2;
        }

        /// <summary>
        /// Shifts the wanted field down to bit 0 and masks off its neighbours. From 0x0614,
        /// &gt;&gt; 9 gives 3 for the type, and &amp; 0x1FF gives 20 for the length.
        /// </summary>
        private int GetData(int offset, int bitMask) {
            return (headerData >> offset) & bitMask;
        }

        private static class BitMask {
            public const int Type = 0x7F;
            public const int Length = 0x1FF;
        }

        private static class Offset {
            public const int Type = 9;
            public const int Length = 0;
        }
    }
}
