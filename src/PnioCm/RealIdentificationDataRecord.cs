using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Real identification data record (index 0xF000, block 0x0013): block header, number of APIs,
    /// then per API its slots with their modules and submodules.
    /// </summary>
    public class RealIdentificationDataRecord : Datagram
    {
        public RealIdentificationDataRecord(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader IodBlockHeader { get; private set; }

        public ushort NumberOfApis { get; private set; }

        public List<Im0FilterDataApi> Apis { get; private set; }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            // After the header the record is laid out as the I&M0 filter data of a device.
            var device = new Im0FilterDataDevice(Buffer, StartOffset + Offset.NumberOfApis, Length - Offset.NumberOfApis);
            NumberOfApis = device.NumberOfApis;
            Apis = device.Apis;
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int NumberOfApis = BlockHeader + IodBlockHeader.Size;
        }
    }
}
