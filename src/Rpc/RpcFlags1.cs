/*
 * Decodes the first RPC flags byte into named bits: 0x40 broadcast, 0x20 idempotent, 0x10 maybe,
 * 0x08 no-fack, 0x04 fragment and 0x02 last fragment. Bits 0x80 and 0x01 are not exposed.
 */
namespace PcapDotNet.Packets.Rpc
{
    public class RpcFlags1
    {
        private byte val;

        public RpcFlags1(byte val)
        {
            this.val = val;
        }

        public bool Broadcast {
            get { return (this.val & 0x40) != 0; }
        }

        public bool Idempotent {
            get { return (this.val & 0x20) != 0; }
        }
        public bool Maybe {
            get { return (this.val & 0x10) != 0; }
        }
        public bool NoFack {
            get { return (this.val & 0x08) != 0; }
        }
        public bool Fragment {
            get { return (this.val & 0x04) != 0; }
        }
        public bool LastFragment {
            get { return (this.val & 0x02) != 0; }
        }
    }
}
