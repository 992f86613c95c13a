/*
 * Decodes the 32-bit IOCR properties word into its bit fields. The raw word is held in one field
 * that the ArProperties property can replace, and every getter recomputes its value from the
 * current word, so later reads reflect a change made through the setter. Single flags go through
 * GetStatus and wider fields through GetData.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class ArIoCrProperties
    {
        private IodBlockHeader blockHeader;

        private uint arProperties;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ArIoCrProperties(uint arProperties)
        {
            this.arProperties = arProperties;
        }

        /// <summary>
        /// Gets or sets the raw properties value.
        /// </summary>
        public uint ArProperties
        {
            get { return this.arProperties; }
            set { this.arProperties = value; }
        }

        /// <summary>
        /// Gets the FullSubFrameStructure.
        /// </summary>
        public bool FullSubFrameStructure
        {
            get
            {
                return this.GetStatus(BitOffset.FullSubFrameStructure);
            }
        }

        /// <summary>
        /// Gets the DistributedSubFrameWatchDog.
        /// </summary>
        public bool DistributedSubFrameWatchDog
        {
            get
            {
                return this.GetStatus(BitOffset.DistributedSubFrameWatchDog);
            }
        }

        /// <summary>
        /// Gets the FastForwardingMacAdr.
        /// </summary>
        public bool FastForwardingMacAdr
        {
            get
            {
                return this.GetStatus(BitOffset.FastForwardingMacAdr);
            }
        }

        /// <summary>
        /// Gets the Reserved3.
        /// Always set to 0.
        /// 5 bits.
        /// </summary>
        public int Reserved3
        {
            get
            {
                return this.GetData(BitOffset.Reserved3, BitMask.Reserved3);
            }
        }

        /// <summary>
        /// Gets the Reserved2.
        /// Always set to 0.
        /// 12 bits.
        /// </summary>
        public int Reserved2
        {
            get
            {
                return this.GetData(BitOffset.Reserved2, BitMask.Reserved2);
            }
        }

        /// <summary>
        /// Gets the MediaRedundancy.
        /// </summary>
        public bool MediaRedundancy
        {
            get
            {
                return this.GetStatus(BitOffset.MediaRedundancy);
            }
        }

        /// <summary>
        /// Gets the Reserved1.
        /// Always set to 0.
        /// 7 bits.
        /// </summary>
        public int Reserved1
        {
            get
            {
                return this.GetData(BitOffset.Reserved1, BitMask.Reserved1);
            }
        }

        /// <summary>
        /// Gets the RtClass.
        /// 4 bits.
        /// </summary>
        public int RtClass
        {
            get
            {
                // RtClass is the low four bits, giving values from 0 to 15.
                return this.GetData(BitOffset.RtClass, BitMask.RtClass);
            }
        }

        /// <summary>
        /// We only need to know if its true or false as we have enum data already set froum the original member getter.
        /// </summary>
        private bool GetStatus(int offset)
        {
            // The word is unsigned, so shifting by 31 for FullSubFrameStructure brings bit 31 down
            // without sign extension.
            return ((this.arProperties >> offset) & 0x1) == 0x1;
        }

        /// <summary>
        /// If the length of the Datafield is multiple bits we cant adress it with bool, so we need to return the raw value.
        /// </summary>
        private int GetData(int offset, int bitMask)
        {
            // The mask is applied before the cast to int, and the widest mask is 12 bits, so the
            // result is never negative.
            return (int)((this.arProperties >> offset) & bitMask);
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class BitMask
        {
            /// <summary>
            /// Each mask has as many one bits as its field is wide: 4, 7, 12 and 5.
            /// </summary>
            public const int RtClass = 0xF;
            public const int Reserved1 = 0x7F;
            public const int Reserved2 = 0xFFF;
            public const int Reserved3 = 0x1F;
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class BitOffset
        {
            /// <summary>
            /// Layout from bit 0: RtClass 0 to 3, Reserved1 4 to 10, MediaRedundancy 11, Reserved2
            /// 12 to 23, Reserved3 24 to 28, then single flags at 29, 30 and 31, which accounts for
            /// all 32 bits. For 0x80000802, RtClass is 2, MediaRedundancy and FullSubFrameStructure
            /// are true, and every other field is 0 or false.
            /// </summary>
            public const int RtClass = 0;
            public const int Reserved1 = 4;
            public const int MediaRedundancy = 11;
            public const int Reserved2 = 12;
            public const int Reserved3 = 24;
            public const int FastForwardingMacAdr = 29;
            public const int DistributedSubFrameWatchDog = 30;
            public const int FullSubFrameStructure = 31;
        }
    }
}
