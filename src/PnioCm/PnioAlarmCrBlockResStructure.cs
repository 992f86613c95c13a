/*
 * Parses a response block, read-only: a header at 0, then three big-endian ushorts at 6, 8 and 10,
 * all read once in the constructor. The setters are private, so values reflect only the bytes the
 * object was built from.
 */
using System;
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.PnioCm
{
    public class PnioAlarmCrBlockResStructure : Datagram
    {
        public PnioAlarmCrBlockResStructure(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader IodBlockHeader { get; private set; }

        public ushort AlarmCrType { get; private set; }

        public ushort LocalAlarmReference { get; private set; }

        public ushort MaxAlarmDataLength { get; private set; }

        private static class Offset
        {
            public const int Header = 0;
            public const int AlarmCrType = 6;
            public const int LocalAlarmReference = 8;
            public const int MaxAlarmDataLength = 10;
        }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.Header, IodBlockHeader.Size);
            AlarmCrType = ReadUShort(Offset.AlarmCrType, Endianity.Big);
            LocalAlarmReference = ReadUShort(Offset.LocalAlarmReference, Endianity.Big);
            MaxAlarmDataLength = ReadUShort(Offset.MaxAlarmDataLength, Endianity.Big);
        }

        /// <summary>
        /// Rounds an offset up to four-byte alignment. For example, 12 gives 0 and 13 gives 3.
        /// </summary>
        private int GetPadding(int offset)
        {
            return (4 - (offset) % 4) % 4;
        }
    }
}
