/*
 * Reads and builds a request block whose fixed part ends at offset 58, followed by a
 * variable-length station name. ParseBlocks reads the header, the type, two 16-byte UUIDs, the
 * key, the MAC, the properties, two ushorts and the name length. It then decodes that many bytes
 * as UTF-8. BlockLength records where the name ends, rounded up to a four-byte boundary. Write
 * emits the same fields in the same order, always big-endian, and stops right after the name bytes
 * with no padding.
 */
using System;
using System.Linq;
using System.Text;
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
    public class PnioArBlockReqStructure : Datagram
    {
        public PnioArBlockReqStructure(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Nothing is parsed here. The header, both UUIDs, ArProperties and the station name must
        /// all be assigned before Write dereferences them.
        /// </summary>
        public PnioArBlockReqStructure()
            : base(new byte[0], 0, 0)
        {
        }

        public IodBlockHeader IodBlockHeader { get; set; }

        /// <summary>
        /// Set only by parsing, relative to the block start, and padding included. Built by hand,
        /// it stays 0.
        /// </summary>
        public int BlockLength { get; set; }

        public ArTypeEnum ArType { get; set; }

        public RpcObjectUuid ArUuid { get; set; }

        public ushort SessionKey { get; set; }

        public MacAddress CmInitiatorMacAddress { get; set; }

        public RpcObjectUuid CmInitiatorObjectUuid { get; set; }

        public ArProperties ArProperties { get; set; }

        public ushort CmInitiatorActivityTimeoutFactor { get; set; }

        public ushort CmInitiatorUdpRtPort { get; set; }

        /// <summary>
        /// Controls both how many bytes are decoded and how many name bytes Write emits. It is not
        /// derived from CmInitiatorStationName, so the two must be kept consistent by hand.
        /// </summary>
        public ushort StationNameLength { get; set; }

        public string CmInitiatorStationName { get; set; }

        private static class Offset
        {
            public const int Header = 0;
            public const int ArType = 6;
            public const int ArUuid = 8;
            public const int SessionKey = 24;
            public const int CmInitiatorMacAddress = 26;
            public const int CmInitiatorObjectUuid = 32;
            public const int ArProperties = 48;
            public const int CmInitiatorActivityTimeoutFactor = 52;
            public const int CmInitiatorUdpRtPort = 54;
            public const int StationNameLength = 56;
            public const int InitiatorStationName = 58;
        }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            ArType = (ArTypeEnum)ReadUShort(Offset.ArType, Endianity.Big);
            ArUuid = new RpcObjectUuid(ReadBytes(Offset.ArUuid, 16), Endianity.Big);
            SessionKey = ReadUShort(Offset.SessionKey, Endianity.Big);
            CmInitiatorMacAddress = (ReadMacAddress(Offset.CmInitiatorMacAddress, Endianity.Big));
            CmInitiatorObjectUuid = new RpcObjectUuid(ReadBytes(Offset.CmInitiatorObjectUuid, 16), Endianity.Big);
            ArProperties = new ArProperties(ReadUInt(Offset.ArProperties, Endianity.Big));
            CmInitiatorActivityTimeoutFactor = ReadUShort(Offset.CmInitiatorActivityTimeoutFactor, Endianity.Big);
            CmInitiatorUdpRtPort = ReadUShort(Offset.CmInitiatorUdpRtPort, Endianity.Big);
            StationNameLength = ReadUShort(Offset.StationNameLength, Endianity.Big);
            // The name starts right after the two-byte length field at 56.
            var endoOffset = Offset.InitiatorStationName;
            CmInitiatorStationName =
                   Encoding.UTF8.GetString(ReadBytes(endoOffset, StationNameLength));
            endoOffset += StationNameLength;
            // Example: a 9-byte name ends at 67, and padding of 1 makes BlockLength 68. A 10-byte
            // name ends at 68 and gets no padding.
            endoOffset += GetPadding(endoOffset);
            BlockLength = endoOffset;

        }

        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            int b = startOffset;

            b = IodBlockHeader.Write(buffer, startOffset, Endianity.Big);

            buffer.Write((b), (ushort)ArType, Endianity.Big);
            b += 2;

            // Each UUID writer returns the next free offset, 16 bytes on according to the Offset
            // table.
            b = ArUuid.Write(buffer, b, Endianity.Big);

            buffer.Write((b), (SessionKey), Endianity.Big);
            b += 2;

            // A MAC address occupies 6 bytes, which takes the position from 26 to 32, where
            // CmInitiatorObjectUuid starts.
            buffer.Write((b), (CmInitiatorMacAddress), Endianity.Big);
            b += 6;

            b = CmInitiatorObjectUuid.Write(buffer, b, Endianity.Big);

            // Only the raw 32-bit value of ArProperties goes on the wire.
            buffer.Write((b), (ArProperties.ArRawData), Endianity.Big);
            b += 4;

            buffer.Write((b), (CmInitiatorActivityTimeoutFactor), Endianity.Big);
            b += 2;

            buffer.Write((b), (CmInitiatorUdpRtPort), Endianity.Big);
            b += 2;

            buffer.Write((b), (StationNameLength), Endianity.Big);
            b += 2;

            // The first StationNameLength bytes of the UTF-8 name are written.
            var bn = Encoding.UTF8.GetBytes(CmInitiatorStationName).Take(StationNameLength);
            // If the encoded name is shorter than StationNameLength, fewer bytes are written than
            // the length field states. The returned offset counts only the bytes actually written.
            foreach (var bt in bn)
            {
                buffer.Write((b), (bt));
                b++;
            }

            // The returned offset is not padded, so unlike BlockLength it may not be a multiple of
            // four.
            return b;
        }

        /// <summary>
        /// Rounds up to four-byte alignment. For example, offset 67 gives 1.
        /// </summary>
        private int GetPadding(int offset)
        {
            return (4 - (offset) % 4) % 4;
        }
    }
}
