/*
 * Splits the PDU type byte into Type in the low nibble and Version in the high nibble.
 * PnioAlarmDatagram branches on Type, and Value is written back unchanged.
 */
namespace PcapDotNet.Packets.Pnio {
    public class PnioPduType {
        private byte pduType;

        public PnioPduType(byte pduType) {
            this.pduType = pduType;
        }

        public byte Value => pduType;

        public int Type => GetData(Offset.Type, BitMask.Type);

        public int Version => GetData(Offset.Version, BitMask.Version);

        /// <summary>
        /// Example: 0x14 gives Type 4 and Version 1.
        /// </summary>
        private int GetData(int offset, int bitMask) {
            return (pduType >> offset) & bitMask;
        }

        private static class BitMask {
            public const int Type = 0x0F;
            public const int Version = 0x0F;
        }

        private static class Offset {
            public const int Type = 0;
            public const int Version = 4;
        }
    }
}
