/*
 * Wraps a byte range as a Datagram without decoding any of its fields.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class ArDataInfoStructure : Datagram
    {
        public ArDataInfoStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }
    }
}
