/*
 * Time-to-live TLV (type 3) carrying one 16-bit big-endian value, parsed from a TLV copy or built
 * from a number for writing.
 */
using PcapDotNet.Packets.PnPtcp;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpTimeToLive : Datagram
    {
        public LldpTimeToLive(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public LldpTimeToLive(ushort timeToLive) : base(new byte[0], 0, 0)
        {
            TlvHeader = new PnPtcpTlvHeader(3, 2); //len is the total length of the tlv minus 2 bytes
            TimeToLive = timeToLive;
        }

        public PnPtcpTlvHeader TlvHeader { get; private set; }
        
        /// <summary>
        /// 2 bytes TTL: packet time in SECONDS (e.g. 120sec.)
        /// </summary>
        public ushort TimeToLive { get; private set; }

        public void Write(byte[] buffer, ref int offset)
        {
            TlvHeader.Write(buffer, ref offset);
            buffer.Write(ref offset, TimeToLive, Endianity.Big);
        }


        private void ParseBlocks()
        {
            int offset = 0;

            ushort tlvTypeLength = ReadUShort(offset, Endianity.Big);
            TlvHeader = new PnPtcpTlvHeader(tlvTypeLength);
            offset += 2;

            // Only the buffer size is checked, not the header's length: in any TLV of 4 or more
            // bytes, bytes 2 and 3 are read as the TTL, e.g. 00 78 gives 120.
            if (Length < offset + 2)
                return;
            
            TimeToLive = ReadUShort(offset, Endianity.Big);
        }


    }
  
}
