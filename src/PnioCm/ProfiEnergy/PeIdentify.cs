/*
 * Parses a PROFIenergy Identify response: an IOD block header, a 4-byte PE request/response
 * header, a one-byte count and that many one-byte service request ids. Offsets are fixed up to the
 * count, and the id list then runs count bytes from there. PeRequestResponseHeader and
 * PeServiceRequestId wrap the header bytes, and IsPeIdentify tells whether a header names the
 * Identify service.
 */
using System.Collections.Generic;
using PcapDotNet.Packets.PnioCm.ProfiEnergy.Enums;

namespace PcapDotNet.Packets.PnioCm.ProfiEnergy
{
    /// <summary>
    /// PROFIenergy PE_Identify response (index 0x80A0): block header, the request/response header,
    /// then the count of supported service request ids and the ids.
    /// </summary>
    public class PeIdentify : Datagram
    {
        public PeIdentify(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader BlockHeader { get; private set; }

        public PeRequestResponseHeader RequestResponseHeader { get; private set; }

        public byte Count { get; private set; }

        public List<EServiceRequestId> SupportedServiceRequestIds { get; private set; }

        private void ParseBlocks()
        {
            // The nested headers take absolute buffer positions, so StartOffset is added. ReadByte
            // below takes offsets within this datagram.
            BlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            RequestResponseHeader = new PeRequestResponseHeader(Buffer, StartOffset + Offset.RequestResponseHeader, PeRequestResponseHeader.Size);
            Count = ReadByte(Offset.Count);
            SupportedServiceRequestIds = new List<EServiceRequestId>();
            // A count of 0 leaves the list empty. For example, count 3 reads the bytes at
            // ServiceRequestIds, +1 and +2. Each byte is cast to the enum as it is, so values
            // without a named member still appear.
            for (int i = 0; i < Count; i++)
                SupportedServiceRequestIds.Add((EServiceRequestId)ReadByte(Offset.ServiceRequestIds + i));
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int RequestResponseHeader = BlockHeader + IodBlockHeader.Size;
            public const int Count = RequestResponseHeader + PeRequestResponseHeader.Size;
            /// <summary>
            /// The ids start immediately after the one-byte count.
            /// </summary>
            public const int ServiceRequestIds = Count + sizeof(byte);
        }
    }

    /// <summary>
    /// The header of a PROFIenergy request or response: service request id, request reference,
    /// status and data structure identifier, one byte each.
    /// </summary>
    public class PeRequestResponseHeader : Datagram
    {
        /// <summary>
        /// Four one-byte fields at offsets 0 to 3, so the header needs no endianity.
        /// </summary>
        public const int Size = 4;

        public PeRequestResponseHeader(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public PeServiceRequestId ServiceRequestId { get; private set; }

        public byte RequestReference { get; private set; }

        public EStatus Status { get; private set; }

        public byte DataStructureIdentifier { get; private set; }

        private void ParseBlocks()
        {
            // The raw byte is cast to the enum and wrapped, so any value from 0 to 255 is
            // accepted.
            ServiceRequestId = new PeServiceRequestId((EServiceRequestId)ReadByte(Offset.ServiceRequestId));
            RequestReference = ReadByte(Offset.RequestReference);
            Status = (EStatus)ReadByte(Offset.Status);
            DataStructureIdentifier = ReadByte(Offset.DataStructureIdentifier);
        }

        private static class Offset
        {
            public const int ServiceRequestId = 0;
            public const int RequestReference = 1;
            public const int Status = 2;
            public const int DataStructureIdentifier = 3;
        }
    }

    /// <summary>
    /// A PROFIenergy service request id.
    /// </summary>
    public class PeServiceRequestId
    {
        public PeServiceRequestId(EServiceRequestId value)
        {
            Value = value;
        }

        public EServiceRequestId Value { get; private set; }

        /// <summary>
        /// True only when the value equals PE_Identify. Any other value, including one without a
        /// named member, gives false.
        /// </summary>
        public bool IsPeIdentify
        {
            get { return Value == EServiceRequestId.PE_Identify; }
        }
    }
}
