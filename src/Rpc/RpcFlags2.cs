/*
 * Decodes the second RPC flags byte, exposing only bit 0x02 as cancel-pending and ignoring every
 * other bit.
 */
namespace PcapDotNet.Packets.Rpc
{
    public class RpcFlags2
    {
        private byte val;

        public RpcFlags2(byte val)
        {
            this.val = val;
        }

        public bool CancelPending {
            get { return (this.val & 0x02) != 0; }
        }
    }
}
