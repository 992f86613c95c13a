/*
 * Parses one diagnosis block. Fixed big-endian fields (API, slot, subslot, channel, channel
 * properties and user structure identifier) sit at fixed offsets after the block header. The
 * constructor immediately dispatches on the user structure identifier and splits the bytes from
 * offset 20 onward into fixed-size entries. Only the list matching the identifier is created, and
 * the other two stay null; for any other identifier all three stay null. The fixed fields are
 * reread from the buffer on every access, while BlockHeader is cached after its first read.
 */
using System;
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    public class DiagnosisDataStructure : Datagram, IChannelDiagnosisStructure
    {
        /// <summary>
        /// Identifier values that select how the data after offset 20 is split into entries.
        /// </summary>
        public enum UserStructureIdent
        {
            ChannelDiagnosis = 0x8000,
            ExtChannelDiagnosis = 0x8002,
            QualifiedChannelDiagnosis = 0x8003
        }

        public DiagnosisDataStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseData();
        }

        private void ParseData()
        {
            // Casting an unknown ushort to the enum does not fail; the value matches no case and
            // falls through to default.
            switch ((UserStructureIdent)UserStructureIdentifier)
            {
                case UserStructureIdent.ChannelDiagnosis:
                    ChannelDiagnosisList = new List<ChannelDiagnosisStructure>();
                    ParseChannelDiagnosis();
                    break;
                case UserStructureIdent.ExtChannelDiagnosis:
                    ExtChannelDiagnosisList = new List<ExtChannelDiagnosisStructure>();
                    ParseExtChannelDiagnosis();
                    break;
                case UserStructureIdent.QualifiedChannelDiagnosis:
                    QualifiedChannelDiagnosisList = new List<ExtChannelDiagnosisStructure>();
                    ParseQualifiedChannelDiagnosis();
                    break;
                default:
                    return;
            }
        }

        private void ParseChannelDiagnosis()
        {
            // Entries run from offset 20 to the end of the block. For example, a 32-byte block
            // gives two 6-byte ChannelDiagnosisStructure entries, at 20 and 26.
            int start = StartOffset + Offset.Data;
            int end = StartOffset + Length;

            for (int i = start; i < end; i += Offset.ChannelDiagNumberOfBytes)
            {
                var channelDiagnosisStructure = new ChannelDiagnosisStructure(Buffer, i, Offset.ChannelDiagNumberOfBytes);
                ChannelDiagnosisList.Add(channelDiagnosisStructure);
            }
        }

        private void ParseExtChannelDiagnosis()
        {
            int start = StartOffset + Offset.Data;
            int end = StartOffset + Length;

            // Extended entries are taken 12 bytes apart (16 minus 4), so they carry no qualifier
            // or maintenance status. For example, a 44-byte block yields entries at 20 and 32.
            for (int i = start; i < end; i += Offset.ExtChannelDiagNumberOfBytes - 4)
            {
                var extChannelDiagnosisStructure = new ExtChannelDiagnosisStructure(Buffer, i, Offset.ExtChannelDiagNumberOfBytes - 4);
                ExtChannelDiagnosisList.Add(extChannelDiagnosisStructure);
            }
        }

        private void ParseQualifiedChannelDiagnosis()
        {
            int start = StartOffset + Offset.Data;
            int end = StartOffset + Length;

            // Qualified entries use the full 16 bytes, so their QualifiedChannelQualifier at
            // offset 12 can be read. For example, a 52-byte block yields entries at 20 and 36.
            for (int i = start; i < end; i += Offset.ExtChannelDiagNumberOfBytes)
            {
                var qualifiedChannelDiagnosisStructure = new ExtChannelDiagnosisStructure(Buffer, i, Offset.ExtChannelDiagNumberOfBytes);
                QualifiedChannelDiagnosisList.Add(qualifiedChannelDiagnosisStructure);
            }
        }

        public IodBlockHeader BlockHeader
        {
            get
            {
                // Built on first access and reused afterwards.
                if (blockHeader == null)
                    blockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);

                return blockHeader;
            }
        }

        private IodBlockHeader blockHeader = null;

        public uint Api { get { return ReadUInt(Offset.Api, Endianity.Big); } }

        public ushort SlotNumber { get { return ReadUShort(Offset.SlotNumber, Endianity.Big); } }

        public ushort SubslotNumber { get { return ReadUShort(Offset.SubslotNumber, Endianity.Big); } }

        public ushort ChannelNumber { get { return ReadUShort(Offset.ChannelNumber, Endianity.Big); } }

        /// <summary>
        /// A new ChannelProperties is built from the current buffer bytes on every read.
        /// </summary>
        public ChannelProperties ChannelProperties { get { return new ChannelProperties(ReadUShort(Offset.ChannelProperties, Endianity.Big)); } }

        public ushort UserStructureIdentifier { get { return ReadUShort(Offset.UserStructureIdentifier, Endianity.Big); } }

        public List<ChannelDiagnosisStructure> ChannelDiagnosisList { get; set; }

        public List<ExtChannelDiagnosisStructure> ExtChannelDiagnosisList { get; set; }

        public List<ExtChannelDiagnosisStructure> QualifiedChannelDiagnosisList { get; set; }

        /// <summary>
        /// Returns the 4 bytes right after the fixed fields, whatever the identifier is.
        /// </summary>
        public byte[] UserData { get { return Buffer.ReadBytes(StartOffset + Offset.Data, 4); } }

        /// <summary>
        /// Byte offsets from the start of the block. The last two constants are entry sizes rather
        /// than offsets.
        /// </summary>
        private static class Offset
        {
            public const int BlockHeader                 = 0;
            public const int Api                         = 6;
            public const int SlotNumber                  = 10;
            public const int SubslotNumber               = 12;
            public const int ChannelNumber               = 14;
            public const int ChannelProperties           = 16;
            public const int UserStructureIdentifier     = 18;
            public const int Data                        = 20;
            public const int ChannelDiagNumberOfBytes    = 6;
            public const int ExtChannelDiagNumberOfBytes = 16;
        }
    }
}
