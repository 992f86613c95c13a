/*
 * Decodes an IOxS byte. DataState is bit 7, Instance is bits 5 to 6 (mask 0x03), Reserved is bits
 * 1 to 4 (mask 0x0F), and Extension is bit 0.
 */
namespace PcapDotNet.Packets.Pnio {
    public class PnioIoxs {
        private byte ioxs;

        internal PnioIoxs(byte ioxs) {
            this.ioxs = ioxs;
        }

        public byte Value => ioxs;

        public bool DataState => GetStatus(Offset.DataState);

        public int Instance => GetData(Offset.Instance, BitMask.Instance);

        public int Reserved => GetData(Offset.Reserved, BitMask.Reserved);

        public bool Extension => GetStatus(Offset.Extension);

        private bool GetStatus(int offset) {
            return ((ioxs >> offset) & 0x01) == 1;
        }

        /// <summary>
        /// Example: 0xA0 is 1010 0000. It gives DataState true, Instance (0xA0 &gt;&gt; 5) &amp;
        /// 0x03 = 1, Reserved 0 and Extension false.
        /// </summary>
        private int GetData(int offset, int bitMask) {
            return ((ioxs >> offset) & bitMask);
        }

        #region Private Fields

        private static class BitMask {
            public const int Instance = 0x03;
            public const int Reserved = 0x0F;
        }

        private static class Offset {
            public const int Extension = 0;
            public const int Reserved = 1;
            public const int Instance = 5;
            public const int DataState = 7;
        }

        #endregion
    }
}
