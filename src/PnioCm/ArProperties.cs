/*
 * Decodes the 32-bit AR properties word that ArDataStructure reads in both of its layouts. The raw
 * value is fixed at construction in ArRawData. Each getter shifts it right by the field's bit
 * position and masks it, returning a bool for single flags and an int or enum cast for wider
 * fields.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Class representing the ArProperties.
    /// </summary>
    public class ArProperties
    {
        private IodBlockHeader blockHeader;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ArProperties(uint arProperties)
        {
            this.ArRawData = arProperties;
        }

        /// <summary>
        /// Gets the raw ArProperties value.
        /// </summary>
        public uint ArRawData { get; private set; }

        /// <summary>
        /// Gets the PullModuleAlarmAllowed.
        /// </summary>
        public bool PullModuleAlarmAllowed
        {
            get
            {
                return this.GetStatus(BitOffset.PullModuleAlarmAllowed);
            }
        }

        /// <summary>
        /// Gets the StartupMode.
        /// </summary>
        public StartupModeEnum StartupMode
        {
            get
            {
                return (StartupModeEnum)this.GetData(BitOffset.StartupMode, BitMask.StartupMode);
            }
        }

        /// <summary>
        /// Gets the Reserved2.
        /// 18 bits.
        /// </summary>
        public int Reserved2
        {
            get
            {
                return this.GetData(BitOffset.Reserved2, BitMask.Reserved2);
            }
        }

        /// <summary>
        /// Gets the AcknowledgeCompanionAr.
        /// </summary>
        public bool AcknowledgeCompanionAr
        {
            get
            {
                return this.GetStatus(BitOffset.AcknowledgeCompanionAr);
            }
        }

        /// <summary>
        /// Gets the CompanionAr.
        /// </summary>
        public CompanionArEnum CompanionAr
        {
            get
            {
                // CompanionAr is the only two-bit enum field, giving values from 0 to 3.
                return (CompanionArEnum)this.GetData(BitOffset.CompanionAr, BitMask.CompanionAr);
            }
        }

        /// <summary>
        /// Gets the DeviceAccess.
        /// </summary>
        public bool DeviceAccess
        {
            get
            {
                return this.GetStatus(BitOffset.DeviceAccess);
            }
        }

        /// <summary>
        /// Gets the Reserved1.
        /// 3 bits.
        /// </summary>
        public int Reserved1
        {
            get
            {
                return this.GetData(BitOffset.Reserved1, BitMask.Reserved1);
            }
        }

        /// <summary>
        /// Gets the ParametrizationServer.
        /// </summary>
        public ParametrizationServerEnum ParametrizationServer
        {
            get
            {
                return (ParametrizationServerEnum)this.GetData(BitOffset.ParametrizationServer, BitMask.ParametrizationServer);
            }
        }

        /// <summary>
        /// Gets the SupervisorTakeOver.
        /// </summary>
        public SupervisorTakeoverEnum SupervisorTakeoverAllowed
        {
            get
            {
                return (SupervisorTakeoverEnum)this.GetData(BitOffset.SupervisorTakeover, BitMask.SupervisorTakeover);
            }
        }

        /// <summary>
        /// Gets the State.
        /// </summary>
        public StateEnum State
        {
            get
            {
                // For 0x40000011, bits 0 to 2 give State 1, bit 4 sets ParametrizationServer to 1,
                // and bit 30 sets StartupMode to 1; every other field reads 0.
                return (StateEnum)this.GetData(BitOffset.State, BitMask.State);
            }
        }

        /// <summary>
        /// We only need to know if its true or false as we have enum data already set froum the original member getter.
        /// </summary>
        private bool GetStatus(int offset)
        {
            // The shift is unsigned, so bit 31 for PullModuleAlarmAllowed and bit 30 for
            // StartupMode come down without sign extension.
            return ((this.ArRawData >> offset) & 0x1) == 0x1;
        }

        /// <summary>
        /// If the length of the Datafield is multiple bits we cant adress it with bool, so we need to return the raw value.
        /// </summary>
        private int GetData(int offset, int bitMask)
        {
            // The mask is applied before the cast to int, and even the widest mask, 18 bits for
            // Reserved2, keeps results non-negative.
            return (int)((this.ArRawData >> offset) & bitMask);
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class BitMask
        {
            /// <summary>
            /// Mask widths match the bit spans below: 3 bits for State and Reserved1, 2 for
            /// CompanionAr, 18 for Reserved2, and 1 for the single-bit enum fields.
            /// </summary>
            public const int State = 0x07;
            public const int SupervisorTakeover = 0x01;
            public const int ParametrizationServer = 0x01;
            public const int Reserved1 = 0x07;
            public const int CompanionAr = 0x03;
            public const int Reserved2 = 0x03FFFF;
            public const int StartupMode = 0x01;
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class BitOffset
        {
            /// <summary>
            /// Layout from bit 0: State 0 to 2, SupervisorTakeover 3, ParametrizationServer 4,
            /// Reserved1 5 to 7, DeviceAccess 8, CompanionAr 9 to 10, AcknowledgeCompanionAr 11,
            /// Reserved2 12 to 29, StartupMode 30 and PullModuleAlarmAllowed 31. The fields cover
            /// all 32 bits without overlap.
            /// </summary>
            public const int State = 0;
            public const int SupervisorTakeover = 3;
            public const int ParametrizationServer = 4;
            public const int Reserved1 = 5;
            public const int DeviceAccess = 8;
            public const int CompanionAr = 9;
            public const int AcknowledgeCompanionAr = 11;
            public const int Reserved2 = 12;
            public const int StartupMode = 30;
            public const int PullModuleAlarmAllowed = 31;
        }
    }
}
