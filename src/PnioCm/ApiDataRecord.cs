/*
 * Parses an API data record: a 6-byte block header, a 16-bit API count, then 32-bit big-endian API
 * values read until the datagram's Length is used up. The number of list entries therefore follows
 * from Length rather than from NumberOfApis; a Length of 16 gives (16 - 8) / 4 = 2 values.
 */
using System;
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    public class ApiDataRecord : Datagram
    {
        public ApiDataRecord(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        public IodBlockHeader IodBlockHeader { get; private set; }

        public ushort NumberOfApis { get; private set; }

        public List<uint> Apis { get; private set; }

        private void ParseBlocks()
        {
            int pos = 0;
            int maxL = this.Length;

            this.Apis = new List<uint>();

            this.IodBlockHeader = new IodBlockHeader(this.Buffer, StartOffset + pos, IodBlockHeader.Size);
            pos += 6;
            this.NumberOfApis = this.Buffer.ReadUShort(StartOffset + pos, Endianity.Big);
            pos += 2;

            while (pos < maxL)
            {
                uint api = this.Buffer.ReadUInt(StartOffset + pos, Endianity.Big);
                this.Apis.Add(api);
                pos += 4;
            }
        }
    }
}
