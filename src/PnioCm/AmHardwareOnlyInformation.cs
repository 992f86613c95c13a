/*
 * Decodes the hardware-only asset management record from a byte array that starts at the record
 * body, filling the identification, location, text and revision properties inherited from
 * AmInformationBase. ParseBlocks runs from the base constructor and reads every field at a fixed
 * position from the nested Offset table. When the array is longer than the table's 252-byte span,
 * every position shifts by two bytes. The software revision properties are never set here.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Class representing the AmHardwareOnlyInformation datastructure.
    /// </summary>
    public class AmHardwareOnlyInformation : AmInformationBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AmHardwareOnlyInformation(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        /// <summary>
        /// Parse all datastructure and fills the parameters.
        /// </summary>
        protected override void ParseBlocks()
        {
            int padding = 0;
            // The last field ends at 250 + 2 = 252 bytes, so any longer array moves every read two
            // bytes on; with 254 bytes, ImUniqueIdentifier is read from bytes 2 to 17.
            if (Buffer.Length > 252)
            {
                padding = 2;
            }

            ImUniqueIdentifier = new Rpc.RpcObjectUuid(Buffer.ReadBytes(Offset.ImUniqueIdentifier + padding, 16), Endianity.Big);
            AmLocation = new AmLocation(Buffer.ReadBytes(Offset.AmLocation + padding, 16), 0, 16);
            // Each text field is decoded as UTF-8 over its full fixed width, and ValidateString
            // then removes the NUL fill and outer whitespace.
            ImAnnotation = ValidateString(System.Text.Encoding.UTF8.GetString(Buffer, Offset.ImAnnotation + padding, 64));
            ImOrderId = ValidateString(System.Text.Encoding.UTF8.GetString(Buffer, Offset.ImOrderId + padding, 64));
            AmHardwareRevision = ValidateString(System.Text.Encoding.UTF8.GetString(Buffer, Offset.AmHardwareRevision + padding, 64));
            ImSerialNumber = ValidateString(System.Text.Encoding.UTF8.GetString(Buffer, Offset.ImSerialNumber + padding, 16));
            AmDeviceIdentification = new AmDeviceIdentification(Buffer.ReadBytes(Offset.AmDeviceIdentification + padding, 8), 0, 8);
            AmTypeIdentification = Buffer.ReadUShort(Offset.AmTypeIdentification + padding, Endianity.Big);
            ImHardwareRevision = Buffer.ReadUShort(Offset.ImHardwareRevision + padding, Endianity.Big);
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class Offset
        {
            public const int ImUniqueIdentifier = 0;
            public const int AmLocation = 16;
            public const int ImAnnotation = 32;
            public const int ImOrderId = 96;
            public const int AmHardwareRevision = 160;
            public const int ImSerialNumber = 224;
            public const int AmDeviceIdentification = 240;
            public const int AmTypeIdentification = 248;
            public const int ImHardwareRevision = 250;
        }
    }
}
