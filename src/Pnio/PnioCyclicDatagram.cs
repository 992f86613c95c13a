/*
 * Gives a read-only view of a cyclic payload whose trailer is counted from the end. The last 4
 * bytes hold a big-endian cycle counter, a data status byte and a transfer status byte, and all
 * bytes before them are user data. CyclicData and DataStatus are parsed on first access and then
 * cached, while CycleCounter and TransferStatus are re-read on every access.
 */
using System.Linq;

namespace PcapDotNet.Packets.Pnio {
    public class PnioCyclicDatagram : Datagram {

        private PnioCyclicData cyclicData;
        private PnioCyclicDataStatus dataStatus;

        public PnioCyclicData CyclicData {
            get {
                if (cyclicData == null) {
                    // The user data ends 4 bytes before the end of the datagram.
                    var data = ReadBytes(0, Length - EndOffset.CycleCounter);
                    cyclicData = new PnioCyclicData(data);
                }
                return cyclicData;
            }
        }

        /// <summary>
        /// Example with Length 40: user data is bytes 0 to 35, the counter is 36 to 37, data status
        /// is 38 and transfer status is 39. A Length below 4 leaves negative sizes and offsets.
        /// </summary>
        public ushort CycleCounter => ReadUShort(Length - EndOffset.CycleCounter, Endianity.Big);

        public PnioCyclicDataStatus DataStatus {
            get {
                if (dataStatus == null) {
                    var bytes = ReadBytes(Length - EndOffset.DataStatus, 1).FirstOrDefault();
                    dataStatus = new PnioCyclicDataStatus(bytes);
                }
                return dataStatus;
            }
        }

        public byte TransferStatus => ReadBytes(Length - EndOffset.TransferStatus, 1).FirstOrDefault();


        #region Private Fields

        private static class DataLength {
            public const int Ioxs = 1;
            public const int UserDataSupplement = 4;
            public const int DataStatus = 1;
            public const int TransferStatus = 1;
        }

        private static class EndOffset {
            public const int CycleCounter = 4;
            public const int DataStatus = 2;
            public const int TransferStatus = 1;
        }

        private static class Offset {
            public const int UserData = 0;
        }

        internal PnioCyclicDatagram(byte[] buffer, int offset, int length)
            : base(buffer, offset, length) {
        }

        #endregion
    }
}
