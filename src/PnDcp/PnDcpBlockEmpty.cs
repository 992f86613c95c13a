/*
 * Stands for a DCP block whose payload is not interpreted: the constructor keeps the payload and
 * the header values passed in, and reads nothing.
 */
namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockEmpty : Datagram
    {
        internal PnDcpBlockEmpty(DcpOption option, byte suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;
        }
        public DcpOption Option { get; set; }
        public byte Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
    }
}
