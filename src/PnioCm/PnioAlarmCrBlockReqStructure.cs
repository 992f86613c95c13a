/*
 * Reads and writes a fixed-layout block: a block header at offset 0, then nine big-endian fields
 * at byte offsets 6 through 24, ending 26 bytes in. The buffer constructor reads every field at
 * once through ParseBlocks. The parameterless constructor reads nothing, so a caller can fill the
 * properties and then call Write. Write emits the fields in the same order and returns the offset
 * just past the last one.
 */
using System;
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.PnioCm
{
    public class PnioAlarmCrBlockReqStructure : Datagram
    {
        public PnioAlarmCrBlockReqStructure(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Nothing is parsed here, so IodBlockHeader stays null. It must be assigned before Write,
        /// or the first call in Write fails.
        /// </summary>
        public PnioAlarmCrBlockReqStructure()
            : base(new byte[0], 0, 0)
        {
        }

        public IodBlockHeader IodBlockHeader { get; set; }

        public ushort AlarmCrType { get; set; }

        public ushort Lt { get; set; }

        public uint AlarmCrProperties { get; set; }

        public ushort RtaTimeoutFactor { get; set; }

        public ushort RtaRetries { get; set; }

        public ushort LocalAlarmReference { get; set; }

        public ushort MaxAlarmDataLength { get; set; }

        public ushort AlarmCrTagHeaderHigh { get; set; }

        public ushort AlarmCrTagHeaderLow { get; set; }

        /// <summary>
        /// Offsets count from the block's start, and each one is the previous offset plus that
        /// field's width. For example, AlarmCrProperties at 10 is four bytes wide, so
        /// RtaTimeoutFactor follows at 14.
        /// </summary>
        private static class Offset
        {
            public const int Header = 0;
            public const int AlarmCrType = 6;
            public const int Lt = 8;
            public const int AlarmCrProperties = 10;
            public const int RtaTimeoutFactor = 14;
            public const int RtaRetries = 16;
            public const int LocalAlarmReference = 18;
            public const int MaxAlarmDataLength = 20;
            public const int AlarmCrTagHeaderHigh = 22;
            public const int AlarmCrTagHeaderLow = 24;
        }

        private void ParseBlocks()
        {
            // The header is read from the block start with its own fixed size, whatever length
            // this block was given.
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            // ReadUShort and ReadUInt take offsets relative to the block's start, so the constants
            // from Offset apply directly.
            AlarmCrType = ReadUShort(Offset.AlarmCrType, Endianity.Big);
            Lt = ReadUShort(Offset.Lt, Endianity.Big);
            AlarmCrProperties = ReadUInt(Offset.AlarmCrProperties, Endianity.Big);
            RtaTimeoutFactor = ReadUShort(Offset.RtaTimeoutFactor, Endianity.Big);
            RtaRetries = ReadUShort(Offset.RtaRetries, Endianity.Big);
            LocalAlarmReference = ReadUShort(Offset.LocalAlarmReference, Endianity.Big);
            MaxAlarmDataLength = ReadUShort(Offset.MaxAlarmDataLength, Endianity.Big);
            AlarmCrTagHeaderHigh = ReadUShort(Offset.AlarmCrTagHeaderHigh, Endianity.Big);
            AlarmCrTagHeaderLow = ReadUShort(Offset.AlarmCrTagHeaderLow, Endianity.Big);
        }

        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            int b = startOffset;

            // Writing continues from the offset the header's Write returns, not from startOffset.
            // The field positions below assume that offset is 6 bytes past the start.
            b = IodBlockHeader.Write(buffer, startOffset, Endianity.Big);

            buffer.Write((b), (AlarmCrType), Endianity.Big);
            b += 2;

            buffer.Write((b), (Lt), Endianity.Big);
            b += 2;

            // This is the only four-byte field in the block, which is why the step here is 4
            // rather than 2.
            buffer.Write((b), (AlarmCrProperties), Endianity.Big);
            b += 4;

            buffer.Write((b), (RtaTimeoutFactor), Endianity.Big);
            b += 2;

            buffer.Write((b), (RtaRetries), Endianity.Big);
            b += 2;

            buffer.Write((b), (LocalAlarmReference), Endianity.Big);
            b += 2;

            buffer.Write((b), (MaxAlarmDataLength), Endianity.Big);
            b += 2;

            buffer.Write((b), (AlarmCrTagHeaderHigh), Endianity.Big);
            b += 2;

            buffer.Write((b), (AlarmCrTagHeaderLow), Endianity.Big);
            b += 2;

            // If the header ends 6 bytes in, as the offsets assume, a block written at 100 returns
            // 126. No trailing padding is added.
            return b;
        }

        /// <summary>
        /// Gives the bytes needed to reach the next multiple of four. Offset 26 gives (4 - 2) % 4 =
        /// 2. Offset 28 gives 0, because the outer modulo turns 4 into 0.
        /// </summary>
        private int GetPadding(int offset)
        {
            return (4 - (offset) % 4) % 4;
        }
    }
}
