namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    ///This class is used to hold onto packets that end up being over 1472 bytes and need to be padded together with data from other packets to be read.
    ///Complete Packets have been known to be over 2400 Bytes and come in multi payload packets
    /// </summary>
    public class PnioMergedPacketLayer : Layer
    {
        /// <summary>
        /// COmplete Payload of two or more packets merges together over layers.  Ignores the LLDP and PN Packet
        /// </summary>
        public byte[] Payload { get; set; }

        /// <summary>
        /// The length of the payload.
        /// </summary>
        public override int Length { get { return Payload != null ? Payload.Length : 0; } }

        /// <inheritdoc />
        public override void Write(byte[] buffer, int offset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            // A null Payload writes nothing.
            if (Payload != null)
            {
                foreach (byte nextByte in Payload)
                {
                    buffer.Write(offset, nextByte);
                    // Only the local copy of offset moves; the caller's offset is unchanged.
                    offset += 1;
                }
            }
        }
    }
}
