/*
 * Decodes one IO communication relation entry from its own byte array, choosing the layout by the
 * BlockVersionLow handed down from the AR data block. Version 0 reads a 16-byte legacy entry that
 * starts with the IOCR type and ends with two UDP ports. Any other version reads a 12-byte entry
 * that starts with the 32-bit properties and has no ports, so the port properties stay 0. The
 * properties word and the data status byte are wrapped in ArIoCrProperties and ArIoCrDataStatus
 * for bit-level decoding.
 */
using System.Linq;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Cr-stands for Communication Relation.
    /// </summary>
    public class ArIoCr : Datagram
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ArIoCr(byte[] buffer, int offset, int length, int blockVersionLow)
            : base(buffer, offset, length)
        {
            // Stored before dispatch so callers can see which layout produced the values.
            this.BlockVersionLow = blockVersionLow;

            /* Check if message is new or legacy -> subject to change in upcoming versions */
            if (this.BlockVersionLow == 0)
            {
                this.LegacyParseBlocks();
            }
            else
            {
                this.ParseBlocks();
            }
        }

        /// <summary>
        /// Gets the BlockVersionLow.
        /// </summary>
        public int BlockVersionLow { get; private set; }

        /// <summary>
        /// Gets the IoCrType.
        /// Table 324, Coding of IOCRType.
        /// </summary>
        public IoCrTypeEnum IoCrType { get; private set; }

        /// <summary>
        /// Gets the IoCrProperties.
        /// </summary>
        public ArIoCrProperties IoCrProperties { get; private set; }

        /// <summary>
        /// Gets the FrameId.
        /// </summary>
        public int FrameId { get; private set; }

        /// <summary>
        /// Gets the CycleCounter.
        /// </summary>
        public int CycleCounter { get; private set; }

        /// <summary>
        /// Gets the DataStatus.
        /// </summary>
        public ArIoCrDataStatus DataStatus { get; private set; }

        /// <summary>
        /// Gets the TransferStatus.
        /// </summary>
        public int TransferStatus { get; private set; }

        /// <summary>
        /// Gets the Port of the client (Controller) sending the Packet.
        /// </summary>
        public int InitiatorUdprtPort { get; private set; }

        /// <summary>
        /// Gets the Port of the server (Device) sending the Packet back.
        /// </summary>
        public int ResponderUdprtPort { get; private set; }

        /// <summary>
        /// Legacy layout: type at 0 to 1, properties at 2 to 5, FrameId at 6 to 7, CycleCounter at
        /// 8 to 9, one byte each for data and transfer status at 10 and 11, and the initiator and
        /// responder ports at 12 and 14. This is why ArDataStructure reads 16 bytes per legacy
        /// entry.
        /// </summary>
        private void LegacyParseBlocks()
        {
            this.IoCrType = (IoCrTypeEnum)this.ReadUShort(LegacyOffset.IoCrType, Endianity.Big);
            uint rawArIoCrProperties = this.ReadUInt(LegacyOffset.IoCrProperties, Endianity.Big);
            this.IoCrProperties = new ArIoCrProperties(rawArIoCrProperties);
            this.FrameId = this.ReadUShort(LegacyOffset.FrameId, Endianity.Big);
            this.CycleCounter = this.ReadUShort(LegacyOffset.CycleCounter, Endianity.Big);
            // Each status field is read as a one-byte array, and FirstOrDefault takes its only
            // element.
            byte dataStatus = this.ReadBytes(LegacyOffset.DataStatus, 1).FirstOrDefault();
            this.DataStatus = new ArIoCrDataStatus(dataStatus);
            this.TransferStatus = this.ReadBytes(LegacyOffset.TransferStatus, 1).FirstOrDefault();
            this.InitiatorUdprtPort = this.ReadUShort(LegacyOffset.InitiatorUdprtPort, Endianity.Big);
            this.ResponderUdprtPort = this.ReadUShort(LegacyOffset.ResponderUdprtPort, Endianity.Big);
        }

        /// <summary>
        /// The newer layout swaps the first two fields, with properties at 0 to 3 and type at 4 to
        /// 5, while FrameId through TransferStatus keep the legacy positions. The last byte read is
        /// 11, which matches the 12-byte slices ArDataStructure passes in.
        /// </summary>
        private void ParseBlocks()
        {
            uint rawArIoCrProperties = this.ReadUInt(Offset.IoCrProperties, Endianity.Big);
            this.IoCrProperties = new ArIoCrProperties(rawArIoCrProperties);
            this.IoCrType = (IoCrTypeEnum)this.ReadUShort(Offset.IoCrType, Endianity.Big);
            this.FrameId = this.ReadUShort(Offset.FrameId, Endianity.Big);
            this.CycleCounter = this.ReadUShort(Offset.CycleCounter, Endianity.Big);
            byte dataStatus = this.ReadBytes(Offset.DataStatus, 1).FirstOrDefault();
            this.DataStatus = new ArIoCrDataStatus(dataStatus);
            this.TransferStatus = this.ReadBytes(Offset.TransferStatus, 1).FirstOrDefault();
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class LegacyOffset
        {
            public const int IoCrType = 0;
            public const int IoCrProperties = 2;
            public const int FrameId = 6;
            public const int CycleCounter = 8;
            public const int DataStatus = 10;
            public const int TransferStatus = 11;
            public const int InitiatorUdprtPort = 12;
            public const int ResponderUdprtPort = 14;
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class Offset
        {
            public const int IoCrProperties = 0;
            public const int IoCrType = 4;
            public const int FrameId = 6;
            public const int CycleCounter = 8;
            public const int DataStatus = 10;
            public const int TransferStatus = 11;
        }
    }
}
