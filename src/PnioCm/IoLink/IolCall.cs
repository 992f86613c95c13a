/*
 * Gives typed, read-only views over raw IO-Link call and port status records. IolCall keeps the
 * caller's array without copying it and reads each field from that array on every property access,
 * at the positions listed in Offsets. IolCallRead and IolCallWrite differ only in how they read
 * byte 4: one reads it as a status and the other as a control value. PortStatusRead reads its own
 * layout from the same kind of array and checks only for null.
 */
using System;
using PcapDotNet.Packets.PnioCm.IoLink.Enums;
using PcapDotNet.Packets.PnioCm.Domain;

namespace PcapDotNet.Packets.PnioCm.IoLink
{
    public abstract class IolCall
    {
        protected readonly byte[] Data;

        protected IolCall(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // The fixed fields span bytes 0-7, so this check keeps every fixed getter within the
            // array; any bytes beyond those form IolData.
            if (data.Length < 8)
                throw new ArgumentException("data length must be at least 8 bytes");

            Data = data;
        }

        public byte Function
        {
            get { return Data.ReadByte(Offsets.Function.Offset); }
        }

        public byte Port
        {
            get { return Data.ReadByte(Offsets.Port.Offset); }
        }

        public ushort FiIndex
        {
            get { return Data.ReadUShort(Offsets.FiIndex.Offset, Endianity.Big); }
        }

        public EIolIndex IolIndex
        {
            get { return (EIolIndex)Data.ReadUShort(Offsets.IolIndex.Offset, Endianity.Big); }
        }

        public byte IolSubIndex
        {
            get { return Data.ReadByte(Offsets.IolSubIndex.Offset); }
        }

        public byte[] IolData
        {
            get
            {
                // With exactly 8 bytes there is no data and a new empty array is returned; with 12
                // bytes, IolData holds bytes 8-11.
                if (Data.Length <= Offsets.IolData.Offset)
                    return new byte[0];

                return Data.ReadBytes(Offsets.IolData.Offset, Data.Length - Offsets.IolData.Offset);
            }
        }

        protected static class Offsets
        {
            public static readonly OffsetDefinition Function = new OffsetDefinition(0, 1);
            public static readonly OffsetDefinition Port = new OffsetDefinition(1, 1);
            public static readonly OffsetDefinition FiIndex = new OffsetDefinition(2, 2);
            /// <summary>
            /// Control and Status share byte 4; which one applies depends on the subclass that
            /// reads it.
            /// </summary>
            public static readonly OffsetDefinition Control = new OffsetDefinition(4, 1);
            public static readonly OffsetDefinition Status = new OffsetDefinition(4, 1);
            public static readonly OffsetDefinition IolIndex = new OffsetDefinition(5, 2);
            public static readonly OffsetDefinition IolSubIndex = new OffsetDefinition(7, 1);
            /// <summary>
            /// One-argument form: Length stays -1 and the IolData getter takes everything from 8 to
            /// the end of the array.
            /// </summary>
            public static readonly OffsetDefinition IolData = new OffsetDefinition(8);
        }
    }

    public class IolCallRead : IolCall
    {
        public IolCallRead(byte[] data) : base(data) { }

        public EIolCallStatus Status
        {
            get { return (EIolCallStatus)Data.ReadByte(Offsets.Status.Offset); }
        }
    }

    public class IolCallWrite : IolCall
    {
        public IolCallWrite(byte[] data) : base(data) { }

        public EIolCallControl Control
        {
            get { return (EIolCallControl)Data.ReadByte(Offsets.Control.Offset); }
        }
    }

    public class PortStatusRead
    {
        /// <summary>
        /// Held by reference, so later changes to the caller's array show through the getters.
        /// </summary>
        protected readonly byte[] Data;

        public PortStatusRead(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            Data = data;
        }

        public EPortStatusInfo PortStatusInfo
        {
            get { return (EPortStatusInfo)Data.ReadByte(Offsets.PortStatusInfo.Offset); }
        }

        public ushort VendorId
        {
            get { return Data.ReadUShort(Offsets.VendorId.Offset, Endianity.Big); }
        }

        /// <summary>
        /// Read as a 4-byte big-endian value starting at 13, so the fields reach byte 16 and a full
        /// record is 17 bytes long.
        /// </summary>
        public uint DeviceId
        {
            get { return Data.ReadUInt(Offsets.DeviceId.Offset, Endianity.Big); }
        }

        protected static class Offsets
        {
            /// <summary>
            /// Bytes 0-3 and 5-10 are not read by this class.
            /// </summary>
            public static readonly OffsetDefinition PortStatusInfo = new OffsetDefinition(4, 1);
            public static readonly OffsetDefinition VendorId = new OffsetDefinition(11, 2);
            public static readonly OffsetDefinition DeviceId = new OffsetDefinition(13, 4);
        }
    }
}
