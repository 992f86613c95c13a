/*
 * Reads a channel diagnosis entry made of three big-endian 16-bit fields at offsets 0, 2 and 4.
 * The values are decoded from the buffer on every property access rather than stored.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Structure representing the main structure of a ChannelDiagnosis packet.
    ///
    /// Byte
    ///  0 - 1 Channel number.
    ///  2 - 3 Channel properties.
    ///  4 - 5 Channel error type.
    /// </summary>
    public class ChannelDiagnosisStructure : Datagram, IChannelDiagnosisStructure
    {
        /// <summary>
        /// Constructor for a ChannelDiagnosisStructure.
        /// </summary>
        public ChannelDiagnosisStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        /// <summary>
        /// Gets the ChannelNumber.
        /// ChannelNumber:           0x0000  16bits.
        /// </summary>
        public ushort ChannelNumber
        {
            get { return this.ReadUShort(Offset.ChannelNumber, Endianity.Big); }
        }

        /// <summary>
        /// Gets the ChannelProperties.
        /// </summary>
        public ChannelProperties ChannelProperties
        {
            // A new ChannelProperties wrapper is built from the raw 16-bit value on every read, so
            // two reads return separate objects.
            get { return new ChannelProperties(this.ReadUShort(Offset.ChannelProperties, Endianity.Big)); }
        }

        /// <summary>
        /// Gets the ChannelErrorType.
        /// ChannelErrorType:        0x0000  16bits.
        /// </summary>
        public ushort ChannelErrorType
        {
            get { return this.ReadUShort(Offset.ChannelErrorType, Endianity.Big); }
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class Offset
        {
            /// <summary>
            /// Each field is two bytes wide, so the three fields together span the first 6 bytes of
            /// the entry.
            /// </summary>
            public const int ChannelNumber = 0;
            public const int ChannelProperties = 2;
            public const int ChannelErrorType = 4;
        }
    }
}
