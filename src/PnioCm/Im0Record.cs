/*
 * Reads IM0 identification data from fixed offsets on demand. Numeric fields are big-endian reads,
 * text fields are fixed-width UTF-8 slices, and the revision strings are built from single bytes.
 * Every string passes through ValidateString, which turns characters outside printable ASCII into
 * spaces, drops NULs and trims, and gives an empty string if the regex times out. Only BlockHeader
 * is cached; every other property rereads the buffer each time.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IM0 record.
    /// </summary>
    public class Im0Record : Datagram
    {
        private IodBlockHeader blockHeader;

        public Im0Record(byte[] buffer, int offset, int length)
            : base(buffer, offset, length) { }

        /// <summary>
        /// Built on first access and reused afterwards.
        /// </summary>
        public IodBlockHeader BlockHeader
        {
            get
            {
                if (blockHeader == null)
                    blockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);

                return blockHeader;
            }
        }

        /// <summary>
        /// Contains the manufacturer’s registered VendorIDHigh
        /// </summary>
        public ushort VendorId { get { return ReadUShort(Offset.VendorIDHigh, Endianity.Big); } }

        /// <summary>
        /// Contains the manufacturer’s order number for the product
        /// </summary>
        public string OrderId { get { return ValidateString(Encoding.UTF8.GetString(Buffer, StartOffset + Offset.OrderID, 20)); } }

        /// <summary>
        /// Contains the product instance serial number
        /// </summary>
        public string SerialNumber { get { return ValidateString(Encoding.UTF8.GetString(Buffer, StartOffset + Offset.IMSerialNumber, 16)); } }

        /// <summary>
        /// Contains the product instance hardware revision
        /// </summary>
        public string HardwareRevision
        {
            get
            {
                // The 16-bit value is returned as decimal text; 0x0003 gives "3".
                var hardwareRevision = ReadUShort(Offset.IMHardwareRevision, Endianity.Big);
                return ValidateString(hardwareRevision.ToString());
            }
        }

        /// <summary>
        /// Contains the product instance software revision
        /// </summary>
        public string SwRevision
        {
            get
            {
                // V: Structural changes to the software, 
                // R: Advancement of functionality, 
                // P: maintenance, 
                // I: Change or optimization without changed functionality
                var prefix = Encoding.UTF8.GetChars(Buffer, StartOffset + Offset.IMRevisionPrefix, 1)[0];
                var functionalEnhancement = Buffer[StartOffset + Offset.IMSWRevisionFunctionalEnhancement].ToString();
                var bugFix = Buffer[StartOffset + Offset.IMSWRevisionBugFix].ToString();
                var internalChange = Buffer[StartOffset + Offset.IMSWRevisionInternalChange].ToString();

                // Example: bytes 'V', 2, 1, 0 give "V2.1.0". A prefix byte outside printable ASCII
                // becomes a space, which Trim then removes.
                return ValidateString(prefix.ToString() + functionalEnhancement + "." + bugFix + "." + internalChange);
            }
        }

        /// <summary>
        /// Contains the version number of the implementation of this standard
        /// </summary>
        public string ImVersion
        {
            get
            {
                var imMajor = Buffer[StartOffset + Offset.IMVersionMajor].ToString();
                var imMinor = Buffer[StartOffset + Offset.IMVersionMinor].ToString();
                // Example: bytes 1 and 1 give "1.1".
                return ValidateString(imMajor + "." + imMinor);
            }
        }

        /// <summary>
        /// Contains an ascending number huge enough so that any change of hardware revision causes an increment.
        /// </summary>
        public ushort RevisionCounter { get { return ReadUShort(Offset.IMRevisionCounter, Endianity.Big); } }

        /// <summary>
        /// Contains the identification of the profile as stipulated by the transmission system
        /// </summary>
        public ushort ProfileId { get { return ReadUShort(Offset.IMProfileID, Endianity.Big); } }

        /// <summary>
        /// Specific type identifier
        /// </summary>
        public ushort ProfileSpecificType { get { return ReadUShort(Offset.IMProfileSpecificType, Endianity.Big); } }

        /// <summary>
        /// Contains a bit oriented bit field indicating which IM's are supported
        /// </summary>
        public ushort ImSupported { get { return ReadUShort(Offset.IMSupported, Endianity.Big); } }

        /// <summary>
        /// Order matters: CleanInput has already turned NULs into spaces, so trailing NUL padding
        /// is removed by Trim.
        /// </summary>
        private string ValidateString(string originalString)
        {
            return CleanInput(originalString).Replace("\0", string.Empty).Trim();
        }

        private string CleanInput(string strIn)
        {
            try
            {
                // Every character outside 0x20–0x7E, including NUL and non-ASCII letters, is
                // replaced by one space. The 1.5-second timeout turns a slow match into an empty
                // string instead of an exception.
                return Regex.Replace(strIn, @"[^\x20-\x7E]", " ", RegexOptions.None, TimeSpan.FromSeconds(1.5));
            }
            catch (RegexMatchTimeoutException)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Offsets from the block start. OrderID spans 20 bytes (8–27) and IMSerialNumber spans 16
        /// bytes (28–43), matching the lengths the properties use.
        /// </summary>
        private static class Offset
        {
            public const int BlockHeader = 0;
            /// <summary>
            /// VendorId reads both bytes at once as one big-endian ushort, so that read also covers
            /// VendorIDLow.
            /// </summary>
            public const int VendorIDHigh = 6;
            public const int VendorIDLow = 7;
            public const int OrderID = 8;
            public const int IMSerialNumber = 28;
            public const int IMHardwareRevision = 44;
            public const int IMRevisionPrefix = 46;
            public const int IMSWRevisionFunctionalEnhancement = 47;
            public const int IMSWRevisionBugFix = 48;
            public const int IMSWRevisionInternalChange = 49;
            public const int IMRevisionCounter = 50;
            public const int IMProfileID = 52;
            public const int IMProfileSpecificType = 54;
            public const int IMVersionMajor = 56;
            public const int IMVersionMinor = 57;
            public const int IMSupported = 58;
        }
    }
}
