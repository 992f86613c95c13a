/*
 * Parses the submodule block's API list the same way as the device block: a big-endian 16-bit
 * count followed by that many Im0FilterDataApi entries, placed back to back using each entry's
 * NumberOfBytes.
 */
using System;
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    public class Im0FilterDataSubmodule : Datagram
    {
        public Im0FilterDataSubmodule(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader IodBlockHeader { get; private set; }

        public ushort NumberOfApis { get; private set; }

        public List<Im0FilterDataApi> Apis { get; private set; }

        private void ParseBlocks()
        {
            Apis = new List<Im0FilterDataApi>();

            int bytesRead = 0;

            NumberOfApis = ReadUShort(bytesRead, Endianity.Big);
            bytesRead += 2;

            for (int i = 0; i < NumberOfApis; i++)
            {
                // An API count of 0 leaves Apis empty but non-null.
                var api = new Im0FilterDataApi(Buffer, bytesRead + StartOffset, Length - bytesRead);
                Apis.Add(api);

                bytesRead += api.NumberOfBytes;
            }
        }
    }
}
