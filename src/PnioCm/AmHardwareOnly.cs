using System.Text;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// PNIO-CM Server Block for HARDWARE ONLY interface to the parent module
    /// Reference:PNIO Version 2.3 - 23.03.2009 (Order No.: PNIO_Spec_V23_EN.pdf)
    /// </summary>
    public class AmHardwareOnly : Datagram, IAmInfo
    {
        /// <summary>
        /// Unique Device Identification
        /// </summary>
        public AmDeviceIdentification AmDeviceIdentification { get { return new AmDeviceIdentification(Buffer.ReadBytes(Offset.AmDeviceIdentification, 4)); } }

        /// <summary>
        /// Location of the module referred to the parent module
        /// </summary>
        public AmLocation AmLocation { get { return new AmLocation(Buffer.ReadBytes(Offset.AmLocation, 2)); } }

        /// <summary>
        /// Reserved for manufacturer specific software coding
        /// </summary>
        public string AmSoftwareRevision { get { return ValidateString(Encoding.UTF8.GetString(Buffer, Offset.AmSoftwareRevision, 64)); } }

        /// <summary>
        /// Fine location information
        /// </summary>
        public string ImAnnotation { get { return ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImAnnotation, 64)); } }

        /// <summary>
        /// Order ID of the module
        /// </summary>
        public string ImOrderId { get { return ValidateString(Encoding.UTF8.GetString(Buffer, Offset.OrderId, 64)); } }

        /// <summary>
        /// Manufacturer specified serial number
        /// </summary>
        public string ImSerialNumber { get { return ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImSerialNumber, 16)); } }

        /// <summary>
        /// Revision of the protocol and Data Structure
        /// </summary>
        public string ImSoftwareRevision { get { return ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImSoftwareRevision, 24)); } }

        /// <summary>
        /// UUID identifying the IM subslot
        /// </summary>
        public RpcObjectUuid ImUniqueIdentifier { get { return new RpcObjectUuid(Buffer.ReadBytes(Offset.ImUniqueIdentifier, 16), Endianity.Big); } }

        /// <summary>
        /// Initializes an instance of AmHardwareOnly over an existing buffer.  
        /// Note that the buffer is not copied.
        /// </summary>
        /// <param name="buffer">The buffer containing the datagram.</param>
        /// <param name="offset">The offset in the buffer of the beginning of the datagram.</param>
        /// <param name="length">The number of bytes of the datagram in the buffer.</param>
        public AmHardwareOnly(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        { }

        //strings read from the packet carry /0's from unused spots in the packet
        //remove all the /0's, then trim the remaining whitespace
        private string ValidateString(string originalString)
        {
            // Removes every NUL, not just trailing ones, so a field with a NUL in the middle joins
            // the text on either side. A field of only NULs and spaces becomes an empty string,
            // never null.
            return originalString.Replace("\0", (string.Empty)).Trim();
        }

        /// <summary>
        /// Defines the datagram offsets and lengths in bytes.
        /// </summary>
        private static class Offset
        {
            /// <summary>
            /// Fields are packed back to back with no padding, each offset being the previous one
            /// plus its width. Example: ImAnnotation = 16 + 2 = 18, so AmDeviceIdentification = 18
            /// + 64 + 64 + 64 + 16 + 24 = 250, and the record spans 254 bytes.
            /// </summary>
            public const int ImUniqueIdentifier = 0;  //16
            /// <summary>
            /// Changing any width shifts every offset below it, so the byte counts in the getters
            /// must change with it.
            /// </summary>
            public const int AmLocation = ImUniqueIdentifier + 16;  //2
            public const int ImAnnotation = AmLocation + 2;//64
            public const int OrderId = ImAnnotation + 64;  //64
            /// <summary>
            /// This offset is shared by the 64-byte AmSoftwareRevision getter; the string getters
            /// decode the full fixed width as UTF-8 and nothing stops at the first NUL.
            /// </summary>
            public const int AmSoftwareRevision = OrderId + 64; //64
            public const int ImSerialNumber = AmSoftwareRevision + 64; //16
            public const int ImSoftwareRevision = ImSerialNumber + 16; //24
            /// <summary>
            /// Four bytes starting at 250; a datagram shorter than 254 bytes cannot supply this
            /// field.
            /// </summary>
            public const int AmDeviceIdentification = ImSoftwareRevision + 24; //4
        }
    }
}
