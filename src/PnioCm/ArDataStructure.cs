/*
 * Decodes one AR data entry in one of two layouts chosen by BlockVersionLow, and stores in
 * BlockLength how many bytes the parse consumed so ArDataBlockStructure can step to the next
 * entry. Version 0 uses the legacy layout with no alignment: fixed identifiers, the initiator
 * station name, 16-byte IOCR entries, alarm CR fields, the parameter server identifier and name,
 * and the API list. Any other version uses a fixed 66-byte head, then variable sequences whose
 * counts are aligned to 4 bytes: 12-byte IOCR entries, the API list, and data info blocks that are
 * stepped over.
 */
using System;
using System.Collections.Generic;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Class representing the main structure of a ARData packet (0x0002, V1.1, table 322 & 323).
    /// </summary>
    public class ArDataStructure : Datagram
    {
        /// <summary>
        /// Constructor for a ArData Structure.
        /// </summary>
        public ArDataStructure(byte[] buffer, int offset, int length, int blockVersionLow)
            : base(buffer, offset, length)
        {
            // Must be stored before parsing, because both layouts pass it on to every ArIoCr entry
            // they build.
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
        /// Gets or sets the BlockLength.
        /// </summary>
        public int BlockLength { get; set; }

        /// <summary>
        /// Gets the ArUuid.
        /// </summary>
        public RpcObjectUuid ArUuid { get; private set; }

        /// <summary>
        /// Gets the ArType.
        /// </summary>
        public ArTypeEnum ArType { get; private set; }

        /// <summary>
        /// Gets the ArProperties.
        /// </summary>
        public ArProperties ArProperties { get; set; }

        /// <summary>
        /// Gets the InitiatorObjectUuid.
        /// </summary>
        public byte[] InitiatorObjectUuid { get; private set; }

        /// <summary>
        /// Gets the StationNameLength.
        /// Denotes the length of the StationName.
        /// </summary>
        public int StationNameLength { get; private set; }

        /// <summary>
        /// Gets the InitiatorStationName.
        /// The specified value represents an NameOfStationReference (see 4.3.1.2.28) in a typical
        /// FQDN format for DNS.
        /// </summary>
        public string InitiatorStationName { get; private set; }

        /// <summary>
        /// Gets the NumberOfIoCrs.
        /// NumberOfArIoCrs.
        /// </summary>
        public int NumberOfIoCrs { get; private set; }

        /// <summary>
        /// Holds NumberOfIoCrs entries, each parsed from its own slice read at offset 0.
        /// </summary>
        public List<ArIoCr> IoCrBlocks { get; private set; }

        /// <summary>
        /// Gets the AlarmCrType.
        /// Table 338, Coding of AlarmCRType (V 1.1).
        /// </summary>
        public AlarmCrTypeEnum AlarmCrType { get; private set; }

        /// <summary>
        /// Gets the LocalAlarmReference.
        /// LocalCRReference.
        /// </summary>
        public int LocalAlarmReference { get; private set; }

        /// <summary>
        /// Gets the RemoteAlarmReference.
        /// RemoteCRReference.
        /// </summary>
        public int RemoteAlarmReference { get; private set; }

        /// <summary>
        /// Gets the ParameterServerObjectUuid.
        /// </summary>
        public byte[] ParameterServerObjectUuid { get; private set; }

        /// <summary>
        /// Gets the ParameterServerStationNameLength.
        /// Denotes the length of the ParameterServerStationName.
        /// </summary>
        public int ParameterServerStationNameLength { get; private set; }

        /// <summary>
        /// Gets the ParameterServerStationName.
        /// The specified value represents an NameOfStationReference (see 4.3.1.2.28) in a typical
        /// FQDN format for DNS.
        /// </summary>
        public string ParameterServerStationName { get; private set; }

        /// <summary>
        /// Gets the NumberOfApis.
        /// Represents the number of APIs.
        /// </summary>
        public int NumberOfApis { get; private set; }

        /// <summary>
        /// Holds NumberOfApis 32-bit big-endian values in the order they appear.
        /// </summary>
        public List<uint> Apis { get; private set; }

        /// <summary>
        /// Gets the Port of the client (Controller) sending the Packet.
        /// </summary>
        public int InitiatorUdprtPort { get; private set; }

        /// <summary>
        /// Gets the Port of the server (Device) sending the Packet back.
        /// </summary>
        public int ResponderUdprtPort { get; private set; }

        /* Outdated parsing to maintain older version message compability */
        private void LegacyParseBlocks()
        {
            this.ArUuid = new RpcObjectUuid(this.ReadBytes(LegacyOffset.ArUuid, 16), Endianity.Big); // byte[16]
            this.ArType = (ArTypeEnum)this.ReadUShort(LegacyOffset.ArType, Endianity.Big); // UINT16 Field
            this.ArProperties = new ArProperties(this.ReadUInt(LegacyOffset.ArProperties, Endianity.Big));
            this.InitiatorObjectUuid = this.ReadBytes(LegacyOffset.InitiatorObjectUuid, 16);
            this.IoCrBlocks = new List<ArIoCr>();
            this.Apis = new List<uint>();

            // The name starts at offset 40, and its length comes from the 16-bit field just before
            // it. With a length of 10, the name covers bytes 40 to 49 and NumberOfIoCrs is read at
            // 50.
            this.StationNameLength = this.ReadUShort(LegacyOffset.StationNameLength, Endianity.Big);
            int pos = LegacyOffset.InitiatorStationName;
            this.InitiatorStationName = System.Text.Encoding.UTF8.GetString(this.ReadBytes(pos, this.StationNameLength)); // Decode byte[x] Field
            pos += this.StationNameLength;

            this.NumberOfIoCrs = this.ReadUShort(pos, Endianity.Big);
            pos += 2;

            // Legacy IOCR entries are 16 bytes each and the layout has no padding, so with N
            // entries the alarm fields start 16 * N bytes after the count.
            for (int i = 0; i < this.NumberOfIoCrs; i++)
            {
                byte[] data = this.ReadBytes(pos, 16);
                ArIoCr ioCr = new ArIoCr(data, 0, data.Length, this.BlockVersionLow);
                pos += 16;
                this.IoCrBlocks.Add(ioCr);
            }

            this.AlarmCrType = (AlarmCrTypeEnum)this.ReadUShort(pos, Endianity.Big);
            pos += 2;

            this.LocalAlarmReference = this.ReadUShort(pos, Endianity.Big);
            pos += 2;

            this.RemoteAlarmReference = this.ReadUShort(pos, Endianity.Big);
            pos += 2;

            this.ParameterServerObjectUuid = this.ReadBytes(pos, 16);
            pos += 16;

            this.ParameterServerStationNameLength = this.ReadUShort(pos, Endianity.Big);
            pos += 2;

            // A zero length leaves ParameterServerStationName null, whereas a zero-length
            // initiator name decodes to an empty string.
            if (this.ParameterServerStationNameLength > 0)
            {
                this.ParameterServerStationName = System.Text.Encoding.UTF8.GetString(this.ReadBytes(pos, this.ParameterServerStationNameLength)); // Decode byte[x] Field
                pos += this.ParameterServerStationNameLength;
            }

            this.NumberOfApis = this.ReadUShort(pos, Endianity.Big);
            pos += 2;

            for (int n = 0; n < this.NumberOfApis; n++)
            {
                uint resultApi = this.ReadUInt(pos, Endianity.Big);
                pos += 4;
                this.Apis.Add(resultApi);
            }

            // BlockLength is the offset just past the last API. For a 10-byte name, one IOCR, no
            // parameter server name and one API, it is 40 + 10 + 2 + 16 + 6 + 16 + 2 + 2 + 4 = 98.
            this.BlockLength = pos;
        }

        /// <summary>
        /// New-type parsing for BlockVerison HIGH (1) && LOW (1).
        /// The device will automatically adress this SubMessage as the new-type message.
        /// </summary>
        private void ParseBlocks()
        {
            // The lists are created first so they exist even when a count is zero.
            this.IoCrBlocks = new List<ArIoCr>();
            this.Apis = new List<uint>();

            // The head from ArUuid to ResponderUdprtPort has fixed positions and ends at 64, where
            // the station name length sits. Only this layout fills the UDP ports; the legacy
            // layout leaves them at 0.
            this.ArUuid = new RpcObjectUuid(this.ReadBytes(Offset.ArUuid, 16), Endianity.Big); // byte[16]
            this.InitiatorObjectUuid = this.ReadBytes(Offset.InitiatorObjectUuid, 16);
            this.ParameterServerObjectUuid = this.ReadBytes(Offset.ParameterServerObjectUuid, 16);
            this.ArProperties = new ArProperties(this.ReadUInt(Offset.ArProperties, Endianity.Big));
            this.ArType = (ArTypeEnum)this.ReadUShort(Offset.ArType, Endianity.Big); // UINT16 Field
            this.AlarmCrType = (AlarmCrTypeEnum)this.ReadUShort(Offset.AlarmCrType, Endianity.Big);
            this.LocalAlarmReference = this.ReadUShort(Offset.LocalAlarmReference, Endianity.Big);
            this.RemoteAlarmReference = this.ReadUShort(Offset.RemoteAlarmReference, Endianity.Big);
            this.InitiatorUdprtPort = this.ReadUShort(Offset.InitiatorUdprtPort, Endianity.Big);
            this.ResponderUdprtPort = this.ReadUShort(Offset.ResponderUdprtPort, Endianity.Big);

            // The initiator name begins at 66. With a 9-byte name, pos reaches 75 and the
            // alignment step that follows moves it to 76.
            this.StationNameLength = this.ReadUShort(Offset.StationNameLength, Endianity.Big);
            int pos = Offset.InitiatorStationName;
            this.InitiatorStationName = System.Text.Encoding.UTF8.GetString(this.ReadBytes(pos, this.StationNameLength)); // Decode byte[x] Field
            pos += this.StationNameLength;

            // 0-3 Bytes Padding between DataSequences
            pos += this.GetPadding(pos);

            // In the 9-byte example this length is read at the aligned position 76, and the name
            // follows at 78.
            this.ParameterServerStationNameLength = this.ReadUShort(pos, Endianity.Big);
            pos += 2;

            if (this.ParameterServerStationNameLength > 0)
            {
                this.ParameterServerStationName = System.Text.Encoding.UTF8.GetString(this.ReadBytes(pos, this.ParameterServerStationNameLength)); // Decode byte[x] Field
                pos += this.ParameterServerStationNameLength;
            }

            // 0-3 Bytes Padding between DataSequences
            pos += this.GetPadding(pos);

            /* Version >1.0 has InitiatorStationName, IoCr & Apis with variable length while in Version 1.0
               they were static length. After review the length of the IoCr and Api is 12 bytes and any
               additional bytes which get added are considered padding until the next 4 byte alignment. */

            this.NumberOfIoCrs = this.ReadUShort(pos, Endianity.Big);
            // Continuing the example with no parameter server name, 78 pads to 80. The IOCR count
            // sits at 80, pos moves to 82, and padding brings the first entry to 84.
            pos += 2;

            // 0-3 Bytes Padding between DataSequences
            pos += this.GetPadding(pos);

            // Each entry is 12 bytes, a multiple of 4, so pos stays aligned after the loop and
            // NumberOfApis is read without a padding step. Two entries end at 108.
            for (int i = 0; i < this.NumberOfIoCrs; i++)
            {
                byte[] data = this.ReadBytes(pos, 12);
                ArIoCr ioCr = new ArIoCr(data, 0, data.Length, this.BlockVersionLow);
                pos += 12;
                this.IoCrBlocks.Add(ioCr);
            }

            // In the example the API count is at 108, padding moves the list start to 112, and one
            // API ends at 116.
            this.NumberOfApis = this.ReadUShort(pos, Endianity.Big);
            pos += 2;

            // 0-3 Bytes Padding between DataSequences
            pos += this.GetPadding(pos);

            for (int n = 0; n < this.NumberOfApis; n++)
            {
                uint resultApi = this.ReadUInt(pos, Endianity.Big);
                pos += 4;
                this.Apis.Add(resultApi);
            }

            // The number of data info blocks is kept only in a local; the blocks are stepped over
            // and not exposed.
            int numberOfDataInfoBlocks = this.ReadUShort(pos, Endianity.Big);
            pos += 2;

            // 0-3 Bytes Padding between DataSequences
            pos += this.GetPadding(pos);

            for (int i = 0; i < numberOfDataInfoBlocks; i++)
            {
                // Each block's header is read from the remaining bytes, and pos advances by its
                // BlockLength plus 4. With no blocks, the example ends with the count at 116,
                // padding to 120, and BlockLength 120.
                byte[] arDataInfoBuffer = this.ReadBytes(pos, this.Length - pos);
                IodBlockHeader iodBlockHeader = new IodBlockHeader(arDataInfoBuffer, 0, arDataInfoBuffer.Length);
                pos += iodBlockHeader.BlockLength + 4;
            }

            /* Dont calculate padding normally
             * Necessary for RAW Parsing as there are padding bytes as garbage before end of UDP Frame
             */
            this.BlockLength = pos;
        }

        /// <summary>
        /// Get the 0-3 Bytes Padding between DataSequences (byte alignment).
        /// </summary>
        private int GetPadding(int offset)
        {
            // The outer % 4 maps an already aligned offset to 0 instead of 4, so 75 gives 1 and 76
            // gives 0.
            return (4 - (offset % 4)) % 4;
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class LegacyOffset
        {
            /// <summary>
            /// Legacy field widths are ArUuid 16 bytes, ArType 2, ArProperties 4,
            /// InitiatorObjectUuid 16 and the name length 2, so the name starts at 40.
            /// </summary>
            public const int ArUuid = 0;
            public const int ArType = 16;
            public const int ArProperties = 18;
            public const int InitiatorObjectUuid = 22;
            public const int StationNameLength = 38;
            public const int InitiatorStationName = 40;
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class Offset
        {
            /// <summary>
            /// Three 16-byte UUIDs fill bytes 0 to 47 and ArProperties takes 4 bytes. Six 16-bit
            /// fields then run from 52 to 63, which puts the name length at 64 and the name at 66.
            /// </summary>
            public const int ArUuid = 0;
            public const int InitiatorObjectUuid = 16;
            public const int ParameterServerObjectUuid = 32;
            public const int ArProperties = 48;
            public const int ArType = 52;
            public const int AlarmCrType = 54;
            public const int LocalAlarmReference = 56;
            public const int RemoteAlarmReference = 58;
            public const int InitiatorUdprtPort = 60;
            public const int ResponderUdprtPort = 62;
            public const int StationNameLength = 64;
            public const int InitiatorStationName = 66;
        }
    }
}
