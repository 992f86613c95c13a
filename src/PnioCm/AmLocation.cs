/*
 * Decodes the 16-byte AmLocation value, whose last byte selects one of two layouts. The level
 * layout packs twelve 10-bit levels into the first 15 bytes; the slot layout holds begin and end
 * slot and subslot numbers. The constructor parses at once and fills only the properties of the
 * chosen layout, leaving the others at zero; when the selector matches neither layout, every field
 * stays zero. Levels exposes the twelve levels as a list built on first access.
 */
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    public class AmLocation : Datagram
    {
        /// <summary>
        /// Cache for Levels; it is filled once from the Level properties, and the same instance is
        /// returned on every later call.
        /// </summary>
        private List<ushort> levelsList;

        public AmLocation(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        /// <summary>
        /// Structure has a public setter, but changing it does not re-run the parse. The level and
        /// slot properties keep the values decoded from the buffer.
        /// </summary>
        public ushort Structure { get; set; }

        public ushort BeginSlotNumber { get; private set; }

        public ushort BeginSubslotNumber { get; private set; }

        public ushort EndSlotNumber { get; private set; }

        public ushort EndSubslotNumber { get; private set; }

        public ushort Level0 { get; private set; }

        public ushort Level1 { get; private set; }

        public ushort Level2 { get; private set; }

        public ushort Level3 { get; private set; }

        public ushort Level4 { get; private set; }

        public ushort Level5 { get; private set; }

        public ushort Level6 { get; private set; }

        public ushort Level7 { get; private set; }

        public ushort Level8 { get; private set; }

        public ushort Level9 { get; private set; }

        public ushort Level10 { get; private set; }

        public ushort Level11 { get; private set; }

        public List<ushort> Levels
        {
            get
            {
                // The list is built from the Level values as they are at the first read, so a
                // caller that changes the returned list changes what every later caller sees.
                if (this.levelsList == null)
                {
                    this.levelsList = new List<ushort>
                    {
                        this.Level0,
                        this.Level1,
                        this.Level2,
                        this.Level3,
                        this.Level4,
                        this.Level5,
                        this.Level6,
                        this.Level7,
                        this.Level8,
                        this.Level9,
                        this.Level10,
                        this.Level11,
                    };
                }

                return this.levelsList;
            }
        }

        private void ParseBlocks()
        {
            // The selector is read from offset 15 of the raw array, not relative to StartOffset.
            // The array must therefore begin at the location value, as AmHardwareOnlyInformation
            // supplies it.
            this.Structure = Buffer.ReadByte(LevelOffset.Structure);

            if (this.Structure == AmStructure.LevelStructure)
            {
                /* 10 bits per level */
                this.Level0 = (ushort)(Buffer.ReadUShort(LevelOffset.Level0, Endianity.Big) & 0x3FF);
                // Four 10-bit levels fill five bytes, so each group reads an overlapping
                // big-endian byte pair and shifts it by 0, 2, 4 or 6 before masking with 0x3FF.
                // For example, bytes 12 and 13 holding 0xAB and 0x01 give 0xAB01 >> 2 = 0x2AC0,
                // which masks to 0x2C0 = 704.
                this.Level1 = (ushort)((Buffer.ReadUShort(LevelOffset.Level1, Endianity.Big) >> 2) & 0x3FF);
                this.Level2 = (ushort)((Buffer.ReadUShort(LevelOffset.Level2, Endianity.Big) >> 4) & 0x3FF);
                this.Level3 = (ushort)((Buffer.ReadUShort(LevelOffset.Level3, Endianity.Big) >> 6) & 0x3FF);
                // Level4 to Level7 repeat the same pattern over bytes 5 to 9, and Level8 to
                // Level11 over bytes 0 to 4, so the levels run backwards from byte 14 to byte 0.
                this.Level4 = (ushort)(Buffer.ReadUShort(LevelOffset.Level4, Endianity.Big) & 0x3FF);
                this.Level5 = (ushort)((Buffer.ReadUShort(LevelOffset.Level5, Endianity.Big) >> 2) & 0x3FF);
                this.Level6 = (ushort)((Buffer.ReadUShort(LevelOffset.Level6, Endianity.Big) >> 4) & 0x3FF);
                this.Level7 = (ushort)((Buffer.ReadUShort(LevelOffset.Level7, Endianity.Big) >> 6) & 0x3FF);
                this.Level8 = (ushort)(Buffer.ReadUShort(LevelOffset.Level8, Endianity.Big) & 0x3FF);
                this.Level9 = (ushort)((Buffer.ReadUShort(LevelOffset.Level9, Endianity.Big) >> 2) & 0x3FF);
                this.Level10 = (ushort)((Buffer.ReadUShort(LevelOffset.Level10, Endianity.Big) >> 4) & 0x3FF);
                this.Level11 = (ushort)((Buffer.ReadUShort(LevelOffset.Level11, Endianity.Big) >> 6) & 0x3FF);
            }

            if (this.Structure == AmStructure.SlotStructure)
            {
                // Slot numbers are plain big-endian 16-bit values at offsets 12, 10, 8 and 6, with
                // no masking.
                this.BeginSlotNumber = Buffer.ReadUShort(Offset.BeginSlotNumber, Endianity.Big);
                this.BeginSubslotNumber = Buffer.ReadUShort(Offset.BeginSubslotNumber, Endianity.Big);
                this.EndSlotNumber = Buffer.ReadUShort(Offset.EndSlotNumber, Endianity.Big);
                this.EndSubslotNumber = Buffer.ReadUShort(Offset.EndSubslotNumber, Endianity.Big);
            }
        }

        private static class LevelOffset
        {
            public const int Structure = 15;

            public const int Level0 = 13;
            public const int Level1 = 12;

            public const int Level2 = 11;
            public const int Level3 = 10;

            public const int Level4 = 8;
            public const int Level5 = 7;

            public const int Level6 = 6;
            public const int Level7 = 5;

            public const int Level8 = 3;
            public const int Level9 = 2;

            public const int Level10 = 1;
            public const int Level11 = 0;
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class Offset
        {
            public const int Structure = 15;
            public const int BeginSlotNumber = 12;
            public const int BeginSubslotNumber = 10;
            public const int EndSlotNumber = 8;
            public const int EndSubslotNumber = 6;
        }
    }
}
