using System.Linq;

namespace PcapDotNet.Packets.PnPtcp {
    /// <summary>
    /// Fixed layout read straight from the wire: 12 padding bytes, a 2-byte sequence id at 12, 2
    /// more padding bytes, then the 4-byte delay at 16, so the header spans at least 20 bytes.
    /// </summary>
    public class PnPtcpHeader : Datagram {
        // padding: 12 bytes
        /// <summary>
        /// Padding to overcome IOS bug
        /// </summary>
        public byte[] Padding => ReadBytes(Offset.Padding, DataLength.Padding);

        /// <summary>
        /// Identifier used as referenced in other records (port parameter/synctime) and is
        /// used to pair the result of the two messages.
        /// If Sequence Id = 0 of the follow up message this was an error in TST calculation and in
        /// this case the follow up contains no data.
        /// </summary>
        public int SequenceId => ReadUShort(Offset.SequenceId, Endianity.Big);

        // another padding
        /// <summary>
        /// Padding to overcome IOS bug
        /// </summary>
        public byte[] Padding2 => ReadBytes(Offset.Padding2, DataLength.Padding2);

        /// <summary>
        /// Delay information from the sender to the receiver.
        /// </summary>
        public uint Delay1ns => ReadUInt(Offset.Delay1ns, Endianity.Big);

        /// <summary>
        /// No parsing happens here; every property reads the buffer on each access, so offsets are
        /// relative to this datagram's start.
        /// </summary>
        internal PnPtcpHeader(byte[] buffer, int offset, int length)
            : base(buffer, offset, length) {
        }

        private static class DataLength {
            public const int Padding = 12;
            public const int Padding2 = 2;
        }

        /// <summary>
        /// Offsets must stay contiguous with DataLength: Padding 0+12 ends at SequenceId 12, which
        /// with 2 bytes ends at Padding2 14, which with 2 bytes ends at Delay1ns 16.
        /// </summary>
        private static class Offset {
            public const int Padding = 0;
            public const int SequenceId = 12;
            public const int Padding2 = 14;
            public const int Delay1ns = 16;
        }
    }
}
