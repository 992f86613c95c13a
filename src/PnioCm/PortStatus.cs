using PcapDotNet.Packets.PnioCm.IoLink.Enums;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// The status word of one IO-Link master port: the port status info in the first byte and the
    /// port configuration status in the low three bits of the second.
    /// </summary>
    public class PortStatus
    {
        private readonly byte[] data;
        private readonly int offset;

        public PortStatus(byte[] data, int offset)
        {
            this.data = data;
            this.offset = offset;
            ParseBlocks();
        }

        public EPortStatusInfo PortStatusInfo { get; private set; }

        public PortCfgStatus PortCfgStatus { get; private set; }

        private void ParseBlocks()
        {
            this.PortStatusInfo = (EPortStatusInfo)this.data.ReadByte(this.offset);
            this.PortCfgStatus = (PortCfgStatus)(this.data.ReadByte(this.offset + 1) & 0x07);
        }
    }
}
