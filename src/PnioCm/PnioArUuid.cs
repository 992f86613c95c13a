/*
 * Wraps a byte range as a datagram and parses nothing itself.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class PnioArUuid : Datagram
    {
        public PnioArUuid(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
        }
    }
}
