/*
 * Holds the three data-representation bytes of an RPC header and decodes the first two. The low
 * nibble of byte 0 is the character set, its high nibble the integer byte order, and byte 1 the
 * floating-point format. Byte 2 is only carried and written back.
 */
namespace PcapDotNet.Packets.Rpc
{
    public class RpcDataRepresentation  {

        private byte byte0;
        private byte byte1;
        private byte byte2;



        public RpcDataRepresentation(byte b0, byte b1, byte b2) {
            byte0 = b0;
            byte1 = b1;
            byte2 = b2;

        }

        public RpcCharacterSet CharacterRepresentation {
            get {
                return (RpcCharacterSet)(this.byte0 & 0x0F);
            }
        }

        public RpcByteOrder IntegerRepresentation {
            get {
                // For example, byte0 0x10 gives order value 1 and character set 0.
                return (RpcByteOrder)((this.byte0 & 0xF0) >> 4);
            }
        }

        public RpcFloatingPointRepresentation FloatingPointRepresentation {
            get {
                return (RpcFloatingPointRepresentation) this.byte1;
            }
        }

        /// <summary>
        /// Writes the three bytes unchanged and returns the offset just past them, so callers can
        /// chain further writes.
        /// </summary>
        public int Write(byte[] buffer, int offset) {
            buffer.Write(offset, this.byte0);
            offset += 1;
            buffer.Write(offset, this.byte1);
            offset += 1;
            buffer.Write(offset, this.byte2);
            offset += 1;
            return offset;
        }
    }
}
