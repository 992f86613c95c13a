/*
 * Reads one extended or qualified channel diagnosis entry. The channel number, properties, error
 * types and add value sit at fixed big-endian offsets. The qualifier and the maintenance status
 * are read only when the entry is long enough to hold them. The qualifier word is reduced to a
 * single Qualifier value by testing three bit ranges in order, and the highest range with any bit
 * set wins.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// ChannelDiagnosis or qualified ChannelDiagnosis structure in a device diagnose recordn.
    /// </summary>
    public class ExtChannelDiagnosisStructure : Datagram, IChannelDiagnosisStructure
    {
        public ExtChannelDiagnosisStructure(byte[] buffer, int offset, int length) : base(buffer, offset, length) { }

        /// <summary>
        /// Specifies the system-wide unique part of the module in the form of a geographic address (slot and subslot).
        /// </summary>
        public ushort ChannelNumber { get { return ReadUShort(Offset.ChannelNumber, Endianity.Big); } }

        /// <summary>
        /// Indicates the direction, the specifier, the type and if the failure is "accumulative".
        /// </summary>
        public ChannelProperties ChannelProperties { get { return new ChannelProperties(ReadUShort(Offset.ChannelProperties, Endianity.Big)); } }

        /// <summary>
        /// Contains predefined values that describe the channel error type. See <see href="http://www.profibus.com/fileadmin/user_upload/public/profinet-specification/V2.3i_ALL_SPEC_04681.zip"/>
        /// Table 83 – ErrorType
        /// </summary>
        public ushort ChannelErrorType { get { return ReadUShort(Offset.ChannelErrorType, Endianity.Big); } }

        /// <summary>
        /// Contains predefined values that describe the extended channel error type. See <see href="http://www.profibus.com/fileadmin/user_upload/public/profinet-specification/V2.3i_ALL_SPEC_04681.zip"/>
        /// Table 86 – Extended ErrorType Value meaning values
        /// </summary>
        public ushort ExtChannelErrorType { get { return ReadUShort(Offset.ExtChannelErrorType, Endianity.Big); } }


        /// <summary>
        /// For a general definition, see PI Programming Guideline. See <see href="http://www.profibus.com/fileadmin/user_upload/public/profinet-specification/V2.3i_ALL_SPEC_04681.zip"/>
        /// Table 106 – ExtChannelDiagnosisDataStructure
        /// </summary>
        public uint ExtChannelAddValue { get { return ReadUInt(Offset.ExtChannelAddValue, Endianity.Big); } }

        /// <summary>
        /// Needs at least 20 bytes (offset 16 + 4). Shorter entries, such as the 12- and 16-byte
        /// entries built by DiagnosisDataStructure, report 0.
        /// </summary>
        public uint MaintenanceStatus
        {
            get
            {
                if ((Length - Offset.MaintenanceStatus) >= 4)
                    return ReadUInt(Offset.MaintenanceStatus, Endianity.Big);
                return 0;
            }
        }

        /// <summary>
        /// Parses the 'QualifiedChannelQualifier" according to its bitfield structure.
        /// ITEM            BIT OFFSET BIT LENGTH
        /// NormalMaintenanceRequired    3      9
        /// MaintenanceRequiredMaintenanceDemanded  12    10
        /// MaintenanceDemandedFailure    22      10
        /// </summary>
        public Qualifier QualifiedChannelQualifier
        {
            get
            {
                // Needs at least 16 bytes (offset 12 + 4); the 12-byte extended entries report
                // NotSet.
                if ((Length - Offset.QualifiedChannelQualifier) >= 4)
                {
                    uint qualifier = ReadUInt(Offset.QualifiedChannelQualifier, Endianity.Big);
                    return ResolveQualifiedChannelQualifier(qualifier);
                }
                return Qualifier.NotSet;
            }
        }

        /// <summary>
        /// Later checks overwrite earlier ones. Example: qualifier 0x00400008 has bit 3 set (Normal
        /// range) and bit 22 set (MaintenanceDemanded range), so the result is
        /// MaintenanceDmdFailure. A word with none of bits 3–31 set returns NotSet, because bits
        /// 0–2 are never tested.
        /// </summary>
        private Qualifier ResolveQualifiedChannelQualifier(uint qualifier)
        {
            Qualifier q = Qualifier.NotSet;
            if (GetData(qualifier, BitOffset.Normal, BitMask.Normal) > 0)
                q = Qualifier.NormalMaintenanceReq;
            if (GetData(qualifier, BitOffset.MaintenanceRequired, BitMask.MaintenanceRequired) > 0)
                q = Qualifier.MaintenanceReqMaintenanceDmd;
            if (GetData(qualifier, BitOffset.MaintenanceDemanded, BitMask.MaintenanceDemanded) > 0)
                q = Qualifier.MaintenanceDmdFailure;

            return q;
        }

        /// <summary>
        /// Shifts the field down and masks it to its width; offset 12 with mask 0x3ff isolates bits
        /// 12–21.
        /// </summary>
        private long GetData(uint qualifier, int offset, int bitMask)
        {
            return (qualifier >> offset) & bitMask;
        }

        private static class BitMask
        {
            public const int Normal                  = 0x1ff;
            public const int MaintenanceRequired     = 0x3ff;
            public const int MaintenanceDemanded     = 0x3ff;
        }

        /// <summary>
        /// Start bits of the three ranges. Together with the masks they cover bits 3–11, 12–21 and
        /// 22–31 of the qualifier word.
        /// </summary>
        private static class BitOffset
        {
            public const int Normal = 3;
            public const int MaintenanceRequired     = 12;
            public const int MaintenanceDemanded     = 22;
        }

        private static class Offset
        {
            public const int ChannelNumber           = 0;
            public const int ChannelProperties       = 2;
            public const int ChannelErrorType        = 4;
            public const int ExtChannelErrorType     = 6;
            public const int ExtChannelAddValue      = 8;
            public const int QualifiedChannelQualifier = 12;
            public const int MaintenanceStatus = 16;
        }
    }
}
