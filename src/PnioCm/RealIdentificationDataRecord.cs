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
            Apis = new List<Im0FilterDataApi>();
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            NumberOfApis = ReadUShort(Offset.NumberOfApis, Endianity.Big);

            int bytesRead = Offset.Apis;
            for (int i = 0; i < NumberOfApis; i++)
            {
                var api = new Im0FilterDataApi(Buffer, bytesRead + StartOffset, Length - bytesRead);
                Apis.Add(api);
                bytesRead += api.NumberOfBytes;
            }
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int NumberOfApis = BlockHeader + IodBlockHeader.Size;
            public const int Apis = NumberOfApis + sizeof(ushort);
        }
    }
}
