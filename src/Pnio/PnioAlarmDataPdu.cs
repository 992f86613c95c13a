/*
 * Parses an alarm notification block, read-only. It starts with an IodBlockHeader, then come
 * big-endian fields: alarm type at 6, API at 8, slot at 12, subslot at 14, module and submodule
 * ident numbers at 16 and 20, and the specifier at 24. All fields are read in the constructor.
 * Only BlockHeader can be reassigned from outside; every other property has a private setter.
 */
using PcapDotNet.Packets.PnioCm;
using System;

namespace PcapDotNet.Packets.Pnio {
    public class PnioAlarmDataPdu : Datagram {
        internal PnioAlarmDataPdu(byte[] buffer, int offset, int length) : base(buffer, offset, length) {
            ParseBlocks();
        }

        public IodBlockHeader BlockHeader { get; set; }
        public ushort AlarmType { get; private set; }
        public uint Api { get; private set; }
        public ushort Slot { get; private set; }
        public ushort Subslot { get; private set; }
        public uint ModuleIdentNumber { get; private set; }
        public uint SubmoduleIdentNumber { get; private set; }
        public ushort AlarmSpecifier { get; private set; }

        /// <summary>
        /// The last field, the 2-byte specifier at 24, ends at byte 26 of the block. That is the
        /// least length this parse reads into.
        /// </summary>
        private void ParseBlocks() {
            BlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            AlarmType = ReadUShort(Offset.AlarmType, Endianity.Big);
            Api = ReadUInt(Offset.Api, Endianity.Big);
            Slot = ReadUShort(Offset.SlotNumber, Endianity.Big);
            Subslot = ReadUShort(Offset.SubslotNumber, Endianity.Big);
            ModuleIdentNumber = ReadUInt(Offset.ModuleIdentNumber, Endianity.Big);
            SubmoduleIdentNumber = ReadUInt(Offset.SubmoduleIdentNumber, Endianity.Big);
            AlarmSpecifier = ReadUShort(Offset.AlarmSpecifier, Endianity.Big);
        }

        private static class DataLength {
            public const int PduType = 1;
            public const int AddFlags = 1;
            public const int Status = 1;

        }

        private static class Offset {
            public const int BlockHeader = 0;
            public const int AlarmType = 6;
            public const int Api = 8;
            public const int SlotNumber = 12;
            public const int SubslotNumber = 14;
            public const int ModuleIdentNumber = 16;
            public const int SubmoduleIdentNumber = 20;
            public const int AlarmSpecifier = 24;
        }
    }
}
