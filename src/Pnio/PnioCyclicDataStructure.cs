
/*
 * Holds a status byte and an I/O data array; IoData starts as an empty array, not null.
 */
namespace PcapDotNet.Packets.Pnio {
    public class PnioCyclicDataStructure {
        public PnioCyclicDataStructure() {
            IoData = new byte[0];
        }

        public byte Status { get; set; }
        public byte[] IoData { get; set; }

        public int Write(byte[] buffer, int startOffset, Endianity endianity) {
            return startOffset;
        }
    }
}
