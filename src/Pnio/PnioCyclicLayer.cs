/*
 * Builds a cyclic frame in this order: a big-endian FrameId, the raw CyclicDataArray bytes, a
 * big-endian CycleCounter, the DataStatus byte and the TransferStatus byte. The last four bytes
 * form the same trailer that PnioCyclicDatagram reads from the end. The constructor only creates
 * the CyclicData list, so CyclicDataArray and DataStatus must be set before Length or Write is
 * used.
 */
using System.Collections.Generic;
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.Pnio {
    public sealed class PnioCyclicLayer : Layer, IEthernetNextLayer {

        // cyclic payload data (payload)
        private int cycleLength;

        public PnioCyclicLayer() {
            CyclicData = new List<PnioCyclicDataStructure>();
        }

        public ushort FrameId { get; set; }
        public List<PnioCyclicDataStructure>  CyclicData { get; set; }
        public byte[] CyclicDataArray { get; set; }
        public ushort CycleCounter { get; set; }
        public PnioCyclicDataStatus DataStatus { get; set; }
        public byte TransferStatus { get; set; }

        /// <summary>
        /// The 6 bytes are FrameId, the counter and the two status bytes. For example, a 10-byte
        /// array gives 16.
        /// </summary>
        public override int Length => 6 + CyclicDataArray.Length;

        /// <summary>
        /// The data bytes are copied one at a time, and after each one the offset moves by one.
        /// </summary>
        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer) {
            var offset = startOffset;
            buffer.Write(offset, FrameId, Endianity.Big);

            offset += 2;
            foreach (var b in CyclicDataArray) {
                buffer.Write(offset, b);

                offset++;
            }

            buffer.Write(offset, CycleCounter, Endianity.Big);
            offset += 2;

            buffer.Write(offset, DataStatus.Value);
            offset += 1;

            buffer.Write(offset, TransferStatus);
            offset += 1;
        }

        private int GetPadding(int offset) {
            int padOffset = (4 - offset % 4) % 4;
            return padOffset;
        }

        public EthernetType PreviousLayerEtherType => EthernetType.Profinet;

        #region Public Override Methods & Properties

        public override void Finalize(byte[] buffer, int offset, int payloadLength, ILayer nextLayer) {
        }

        public override DataLinkKind? DataLink => DataLinkKind.Ethernet;

        public MacAddress? PreviousLayerDefaultDestination => null;

        public bool Equals(PnioCyclicLayer other) {
            return false;
        }

        public override bool Equals(Layer other) {
            return false;
        }

        public override int GetHashCode() {
            return 0;
        }

        public override string ToString() {
            return "Not Implemented";
        }

        #endregion

    }
}
