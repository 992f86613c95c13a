/*
 * Wraps the cyclic data status byte and exposes each bit as a boolean, from Ignore at bit 7 down
 * to State at bit 0.
 */
namespace PcapDotNet.Packets.Pnio {
    public class PnioCyclicDataStatus {

        private byte dataStatus;

        public PnioCyclicDataStatus(byte dataStatus) {
            this.dataStatus = dataStatus;
        }

        public byte Value => dataStatus;

        public bool Ignore => GetStatus(Offset.Ignore);

        public bool Reserved2 => GetStatus(Offset.Reserved2);

        public bool StationProblemIndicator => GetStatus(Offset.StationProblemIndicator);

        public bool ProviderState => GetStatus(Offset.ProviderState);

        public bool Reserved1 => GetStatus(Offset.Reserved1);

        public bool DataValid => GetStatus(Offset.DataValid);

        public bool Redundancy => GetStatus(Offset.Redundancy);

        public bool State => GetStatus(Offset.State);

        /// <summary>
        /// Tests one bit. For example, 0x35 is 0011 0101: State, DataValid, ProviderState and
        /// StationProblemIndicator are true, and the other four are false.
        /// </summary>
        private bool GetStatus(int offset) {
            return ((dataStatus >> offset) & 0x01) == 1;
        }

        #region Private Fields

        private static class Offset {
            public const int Ignore = 7;
            public const int Reserved2 = 6;
            public const int StationProblemIndicator = 5;
            public const int ProviderState = 4;
            public const int Reserved1 = 3;
            public const int DataValid = 2;
            public const int Redundancy = 1;
            public const int State = 0;
        }

        #endregion
    }
}
