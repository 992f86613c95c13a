/*
 * Builds the PROFINET header when composing a packet: just the two-byte big-endian frame id,
 * placed after an Ethernet header whose EtherType this layer reports as Profinet.
 */
using System;
using PcapDotNet.Packets.Ethernet;


namespace PcapDotNet.Packets.Pn
{
    public sealed class PnLayer : Layer, IEthernetNextLayer
    {
        public PnLayer()
        {
        }

        public PnioFrameId FrameId { get; set; }

        /// <summary>
        /// Only the frame id is written, so the layer is exactly two bytes. The payload after it
        /// belongs to later layers.
        /// </summary>
        public override int Length { get { return 2; } }

        public Nullable<MacAddress> PreviousLayerDefaultDestination
        {
            // Null means this layer offers no destination MAC for the Ethernet layer before it.
            get { return null; }
        }

        public EthernetType PreviousLayerEtherType
        {
            get { return EthernetType.Profinet; }
        }

        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            buffer.Write(startOffset, (ushort)FrameId, Endianity.Big);
        }

        /// <summary>
        /// Nothing here depends on the payload, so there is nothing to patch after later layers are
        /// written.
        /// </summary>
        public override void Finalize(byte[] buffer, int offset, int payloadLength, ILayer nextLayer)
        {
        }

        public override Nullable<DataLinkKind> DataLink
        {
            get { return DataLinkKind.Ethernet; }
        }

        public bool Equals(PnLayer other)
        {
            return false;
        }

        public override bool Equals(Layer other)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            return "Not Implemented";
        }
    }
}
