/*
 * Decodes the IOCR data status byte into its bit fields. The byte is stored once, and every getter
 * shifts it right by the field's bit position and masks it, so reads never change state.
 * Single-bit fields are cast to their enums, and the 2-bit reserved field is returned as an int.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class ArIoCrDataStatus
    {
        private IodBlockHeader blockHeader;

        private byte dataStatus;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ArIoCrDataStatus(byte dataStatus)
        {
            this.dataStatus = dataStatus;
        }

        /// <summary>
        /// Gets the Reserved2.
        /// Always set to 0.
        /// 2 bits.
        /// </summary>
        public int Reserved2
        {
            get
            {
                // Reserved2 covers the top two bits, 6 and 7, so a status of 0xC0 gives 3.
                return this.GetData(BitOffset.Reserved2, BitMask.Reserved2);
            }
        }

        /// <summary>
        /// Gets the StationProblemIndicator.
        /// 1 bit.
        /// </summary>
        public ArStationProblemIndicatorEnum StationProblemIndicator
        {
            get
            {
                return (ArStationProblemIndicatorEnum)this.GetData(BitOffset.StationProblemIndicator, BitMask.EnumBitMask);
            }
        }

        /// <summary>
        /// Gets the ProviderState.
        /// 1 bit.
        /// </summary>
        public ArProviderStateEnum ProviderState
        {
            get
            {
                return (ArProviderStateEnum)this.GetData(BitOffset.ProviderState, BitMask.EnumBitMask);
            }
        }

        /// <summary>
        /// Gets the Reserved1.
        /// Always set to 0.
        /// 1 bit.
        /// </summary>
        public int Reserved1
        {
            get
            {
                return this.GetData(BitOffset.Reserved1, BitMask.EnumBitMask);
            }
        }

        /// <summary>
        /// Gets the DataValid.
        /// 1 bit.
        /// </summary>
        public ArDataValidEnum DataValid
        {
            get
            {
                return (ArDataValidEnum)this.GetData(BitOffset.DataValid, BitMask.EnumBitMask);
            }
        }

        /// <summary>
        /// Gets the ArIsPresent.
        /// 1 bit.
        /// </summary>
        public ArIsPresentEnum ArIsPresent
        {
            get
            {
                return (ArIsPresentEnum)this.GetData(BitOffset.ArIsPresent, BitMask.EnumBitMask);
            }
        }

        /// <summary>
        /// Gets the State.
        /// 1 bit.
        /// </summary>
        public ArStateEnum State
        {
            get
            {
                return (ArStateEnum)this.GetData(BitOffset.State, BitMask.EnumBitMask);
            }
        }

        /// <summary>
        /// We only need to know if its true or false as we have enum data already set froum the original member getter.
        /// </summary>
        private bool GetStatus(int offset)
        {
            // Returns whether the single bit at offset is set; for example, offset 2 of 0x35 gives
            // true.
            return ((this.dataStatus >> offset) & 1) == 1;
        }

        /// <summary>
        /// If the length of the Datafield is multiple bits we cant adress it with bool, so we need to return the raw value.
        /// </summary>
        private int GetData(int offset, int bitMask)
        {
            // For 0x35, binary 0011 0101, State is 1, ArIsPresent 0, DataValid 1, Reserved1 0,
            // ProviderState 1, StationProblemIndicator 1 and Reserved2 0.
            return (this.dataStatus >> offset) & bitMask;
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class BitMask
        {
            /// <summary>
            /// Reserved2 is the only multi-bit field; every other getter uses the one-bit mask.
            /// </summary>
            public const int Reserved2 = 0x3;
            public const int EnumBitMask = 0x1;
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class BitOffset
        {
            /// <summary>
            /// Bit positions count from the least significant bit: one bit each for positions 0 to
            /// 5, and a 2-bit field at 6 and 7, together covering all eight bits.
            /// </summary>
            public const int State = 0;
            public const int ArIsPresent = 1;
            public const int DataValid = 2;
            public const int Reserved1 = 3;
            public const int ProviderState = 4;
            public const int StationProblemIndicator = 5;
            public const int Reserved2 = 6;
        }
    }
}
