/*
 * Wraps an AR data record and, when at least 8 bytes are present, decodes it as an
 * ArDataBlockStructure; shorter input leaves ArData null.
 */
using System;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
    public class ArDataRecord : Datagram
    {
        public ArDataRecord(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            if (length >= 8)
            {
                IodBlockHeader iodBlockHeader = new IodBlockHeader(this.Buffer, StartOffset, IodBlockHeader.Size);
                // The block is taken to span its header's BlockLength plus 4 bytes from the start
                // of the record.
                this.ArData = new ArDataBlockStructure(this.Buffer, StartOffset, iodBlockHeader.BlockLength + 4);
            }
        }

        public ArDataBlockStructure ArData { get; private set; }
    }
}
