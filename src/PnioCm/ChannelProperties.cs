/*
 * Unpacks a 16-bit channel-properties word into its bit fields. Each property shifts the stored
 * word right by the field's position from Offset and masks it with the width from BitMask.
 * Direction occupies bits 13–15, Specifier bits 11–12, Maintenance bits 9–10, the Accumulative
 * flag bit 8 and Type the low byte.
 */
using System;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Diagnosis data structure.
    /// </summary>
    public class ChannelProperties
    {
        /// <summary>
        /// The raw word as the callers read it big-endian. It is never changed after construction,
        /// so every property recomputes its value from it on each access.
        /// </summary>
        private ushort properties;

        public ChannelProperties(ushort channelProperties)
        {
            properties = channelProperties;
        }

        /// <summary>
        /// Indicates the direction
        /// </summary>
        public DirectionType Direction { get { return (DirectionType)GetData(Offset.Direction, BitMask.Direction); } }

        /// <summary>
        /// Indicates if the named failure still exist.
        /// </summary>
        public SpecifierType Specifier { get { return (SpecifierType)GetData(Offset.Specifier, BitMask.Specifier); } }

        /// <summary>
        /// Used in maintenance-required and maintenance-demanded detected.
        /// </summary>
        public MaintenanceType Maintenance { get { return (MaintenanceType)GetData(Offset.Maintenance, BitMask.Maintenance); } }

        /// <summary>
        /// Indicates that the channel error will have to be "acknowledged" by the device itself according to FDL fault model -> in fact never use.
        /// </summary>
        public bool Accumulative { get { return GetStatus(Offset.Accumulative); } }

        /// <summary>
        /// Indicates the type of the named channel .
        ///  Byte.MaxValue =0xFF indicates a generic (autonomous) channel .
        /// </summary>
        public int Type { get { return GetData(Offset.Type, BitMask.Type); } }

        /// <summary>
        /// Tests a single bit: offset 8 on 0x0100 gives 1, so the result is true.
        /// </summary>
        private bool GetStatus(int offset)
        {
            return ((properties >> offset) & 1) == 1;
        }

        /// <summary>
        /// Example with 0xA3FF: Direction is (0xA3FF &gt;&gt; 13) &amp; 0x07 = 5, Specifier is
        /// (0xA3FF &gt;&gt; 11) &amp; 0x03 = 0, and Type is 0xFF.
        /// </summary>
        private int GetData(int offset, int bitMask)
        {
            return (properties >> offset) & bitMask;
        }

        /// <summary>
        /// Field widths: three bits for Direction, two each for Specifier and Maintenance, and
        /// eight for Type.
        /// </summary>
        private static class BitMask
        {
            public const int Direction    = 0x07;
            public const int Specifier    = 0x03;
            public const int Maintenance  = 0x03;
            public const int Type         = 0xFF;
        }

        /// <summary>
        /// Bit positions are counted from the least significant bit, and the fields do not overlap.
        /// </summary>
        private static class Offset
        {
            public const int Direction    = 13;
            public const int Specifier    = 11;
            public const int Maintenance  = 9;
            public const int Accumulative = 8;
            public const int Type         = 0;
        }
    }

}
