/*
 * Parses a response block, read-only: the header, the type, 16 raw UUID bytes, the session key, a
 * MAC at offset 26 and a big-endian port at 32. All of these are read in the constructor.
 */
using System;
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.PnioCm
{
    public class PnioArBlockResStructure : Datagram
    {
        public PnioArBlockResStructure(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader IodBlockHeader { get; private set; }

        /// <summary>
        /// Parsing never assigns this, so it stays 0 unless a caller sets it.
        /// </summary>
        public int BlockLength { get; set; }

        public ArTypeEnum ArType { get; private set; }

        public byte[] ArUuid { get; private set; }

        public ushort SessionKey { get; private set; }

        public MacAddress CmResponderMacAddress { get; private set; }

        /// <summary>
        /// The port is read as a ushort and widened to int, so it always lies between 0 and 65535.
        /// </summary>
        public int CmResponderUdpRtPort { get; private set; }

        private static class Offset
        {
            public const int Header = 0;
            public const int ArType = 6;
            public const int ArUuid = 8;
            public const int SessionKey = 24;
            /// <summary>
            /// These two offsets are the ones ParseBlocks uses for CmResponderMacAddress and
            /// CmResponderUdpRtPort.
            /// </summary>
            public const int CmInitiatorMacAddress = 26;
            public const int CmInitiatorUdpRtPort = 32;
        }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            ArType = (ArTypeEnum)ReadUShort(Offset.ArType, Endianity.Big);
            ArUuid = ReadBytes(Offset.ArUuid, 16);
            SessionKey = ReadUShort(Offset.SessionKey, Endianity.Big);
            CmResponderMacAddress = (ReadMacAddress(Offset.CmInitiatorMacAddress, Endianity.Big));
            CmResponderUdpRtPort = ReadUShort(Offset.CmInitiatorUdpRtPort, Endianity.Big);
        }

        /// <summary>
        /// Rounds up to four-byte alignment. For example, offset 34 gives 2.
        /// </summary>
        private int GetPadding(int offset)
        {
            return (4 - (offset) % 4) % 4;
        }
    }
}
