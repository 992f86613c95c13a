/*
 * Gives read-on-access views of a read response header. Most properties read their field,
 * big-endian, at a fixed offset each time they are called, not at construction. The block header
 * and ArUuid are new nested datagrams over the same buffer on every access. RecordDataLength is
 * the one cached value and can be overwritten by its setter. Record uses it to decide how many
 * bytes to return from offset 64, so setting it changes the slice that Record yields.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class IodReadResHeader : Datagram
    {
        /// <summary>
        /// Zero marks the value as not yet read. If the buffer itself holds zero, the getter
        /// rereads it on every call, and setting zero makes the next get read the buffer again.
        /// </summary>
        private uint recordDataLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="IodReadResHeader"/> class.
        /// </summary>
        /// <param name="buffer">The buffer the datagram will read from.</param>
        /// <param name="offset">The offset in the buffer the datagram will start reading from.</param>
        /// <param name="length">The length in bytes the datagram can read from the buffer.</param>
        public IodReadResHeader(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        public IodBlockHeader BlockHeader
        {
            // Builds and parses a fresh header from the first six bytes on each call. Nothing is
            // cached here.
            get { return new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size); }
        }

        /// <summary>
        /// SeqNumber  
        /// </summary>
        public ushort SeqNumber
        {
            get { return this.ReadUShort(Offset.SeqNumber, Endianity.Big); }
        }

        /// <summary>
        /// ARUUID  
        /// </summary>
        public PnioArUuid ArUuid
        {
            get { return new PnioArUuid(Buffer, this.StartOffset + Offset.ArUuid, 16); }
        }

        /// <summary>
        /// API
        /// </summary>
        public uint Api
        {
            get { return this.ReadUInt(Offset.Api, Endianity.Big); }
        }

        /// <summary>
        /// SlotNumber 
        /// </summary>
        public ushort SlotNumber
        {
            get { return this.ReadUShort(Offset.SlotNumber, Endianity.Big); }
        }

        /// <summary>
        /// SubslotNumber 
        /// </summary>
        public ushort SubslotNumber
        {
            get { return this.ReadUShort(Offset.SubslotNumber, Endianity.Big); }
        }

        /// <summary>
        /// Index   
        /// </summary>
        public ushort Index
        {
            get { return this.ReadUShort(Offset.Index, Endianity.Big); }
        }

        /// <summary>
        /// Record length 
        /// </summary>
        public uint RecordDataLength
        {
            get 
            {
                // A nonzero value, either read earlier or set from outside, wins over the buffer.
                // Only zero triggers a read at offset 36.
                if (this.recordDataLength == 0)
                {
                    this.recordDataLength = this.ReadUInt(Offset.RecordDataLength, Endianity.Big);
                }

                return this.recordDataLength; 
            }
            set { this.recordDataLength = value; }
        }

        /// <summary>
        /// AdditionalValue1 
        /// </summary>
        public ushort AdditionalValue1
        {
            get { return this.ReadUShort(Offset.AdditionalValue1, Endianity.Big); }
        }

        /// <summary>
        /// AdditionalValue2  
        /// </summary>
        public ushort AdditionalValue2
        {
            get { return this.ReadUShort(Offset.AdditionalValue2, Endianity.Big); }
        }

        /// <summary>
        /// Record 
        /// </summary>
        public byte[] Record
        {
            // The slice length comes from RecordDataLength cast to int, so a value set through the
            // setter decides how much is read, starting at the fixed offset 64.
            get { return this.ReadBytes(Offset.Record, (int)this.RecordDataLength); }
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            /// <summary>
            /// Offsets traced: SeqNumber 6, ArUuid 8 (16 bytes), Api 24, SlotNumber 28,
            /// SubslotNumber 30.
            /// </summary>
            public const int SeqNumber = BlockHeader + 6;
            public const int ArUuid = SeqNumber + 2;
            public const int Api = ArUuid + 16;
            public const int SlotNumber = Api + sizeof(uint);
            public const int SubslotNumber = SlotNumber + 2;
            public const int Padding = SubslotNumber + 2;
            /// <summary>
            /// Defined from SubslotNumber + 4 and not from Padding, giving 34. This skips the two
            /// bytes at 32-33, which no property reads.
            /// </summary>
            public const int Index = SubslotNumber + 4;
            public const int RecordDataLength = Index + 2;
            public const int AdditionalValue1 = RecordDataLength + sizeof(uint);
            public const int AdditionalValue2 = AdditionalValue1 + 2;
            /// <summary>
            /// 42 + 22 = 64, so bytes 44 through 63 are not exposed by any property.
            /// </summary>
            public const int Record = AdditionalValue2 + 22;
        }
    }
}
