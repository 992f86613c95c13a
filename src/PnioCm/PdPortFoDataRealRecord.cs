/*
 * Wraps one fiber optic port data block. When at least 16 bytes are given, it reads the header at
 * the start and builds a PdPortFoDataRealStructure sized BlockLength + 4. Shorter input leaves
 * PdPortFoDataRealData null.
 */
using System;

namespace PcapDotNet.Packets.PnioCm
{
    public class PdPortFoDataRealRecord : Datagram
    {
        public PdPortFoDataRealRecord(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            if (length >= 16)
            {
                int offsetData = 0;
                IodBlockHeader blockHeader = new IodBlockHeader(this.Buffer, StartOffset + offsetData, IodBlockHeader.Size);
                this.PdPortFoDataRealData = new PdPortFoDataRealStructure(this.Buffer, StartOffset + offsetData, blockHeader.BlockLength + 4);
            }
        }

        public PdPortFoDataRealStructure PdPortFoDataRealData { get; private set; }
    }
}
