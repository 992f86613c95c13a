/*
 * Writes one 2-byte big-endian frame identifier as a layer that follows an Ethernet header.
 * Through PreviousLayerEtherType it asks that header for the Profinet EtherType, and it offers no
 * default destination address. Length reports exactly the 2 bytes that Write emits, and Finalize
 * leaves the buffer untouched.
 */
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.Pnio {
    public sealed class PnioAcyclicLayer : Layer, IEthernetNextLayer {
        public ushort FrameId { get; set; }

        public override int Length => 2;

        #region Public Constructors

        public PnioAcyclicLayer() {
        }

        #endregion

        public EthernetType PreviousLayerEtherType => EthernetType.Profinet;

        /// <summary>
        /// Only FrameId is written, at startOffset; payloadLength and the neighbouring layers are
        /// not consulted.
        /// </summary>
        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer) {
            var offset = startOffset;
            buffer.Write(offset, FrameId, Endianity.Big);
            offset += 2;
        }


        #region Public Override Methods & Properties

        public override void Finalize(byte[] buffer, int offset, int payloadLength, ILayer nextLayer) {
        }

        public override DataLinkKind? DataLink => DataLinkKind.Ethernet;

        public MacAddress? PreviousLayerDefaultDestination => null;

        public bool Equals(PnioAcyclicLayer other) {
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
