/*
 * Parses the full record from the start of Buffer using the same scheme as the firmware-only
 * record. It adds a 64-byte hardware revision string after the software revision, which pushes the
 * later fields 64 bytes further, and a trailing ushort hardware revision. Variable-width strings
 * are decoded over their full fixed width and passed through ValidateString. The nested parsers
 * get fresh copies at offset 0.
 */
using PcapDotNet.Packets.Rpc;
using System.Text;

namespace PcapDotNet.Packets.PnioCm {
    public class AmFullInformation : AmInformationBase {
        public AmFullInformation(byte[] buffer, int offset, int length) : base(buffer, offset, length) {
        }

        protected override void ParseBlocks() {
            int offset = 0;
            // The record ends at byte 320, since the last ushort sits at 318. A longer array moves
            // every field by 2, so 320 bytes read from 0 and 322 read from 2. The test uses the
            // whole array's length.
            if (Buffer.Length > 320) {
                offset = 2;
            }
            ImUniqueIdentifier = new RpcObjectUuid(Buffer.ReadBytes(Offset.ImUniqueIdentifier + offset, 16), Endianity.Big);
            AmLocation = new AmLocation(Buffer.ReadBytes(Offset.AmLocation + offset, 16), 0, 16);
            ImAnnotation = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImAnnotation + offset, 64));
            ImOrderId = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImOrderId + offset, 64));
            AmSoftwareRevision = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.AmSoftwareRevision + offset, 64));
            AmHardwareRevision = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.AmHardwareRevision + offset, 64));
            ImSerialNumber = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImSerialNumber + offset, 16));
            ImSoftwareRevision = new ImSoftwareRevision(Buffer.ReadBytes(Offset.ImSoftwareRevision + offset, 4), 0, 4);
            AmDeviceIdentification = new AmDeviceIdentification(Buffer.ReadBytes(Offset.AmDeviceIdentification + offset, 8), 0, 8);
            AmTypeIdentification = Buffer.ReadUShort(Offset.AmTypeIdentification + offset, Endianity.Big);
            ImHardwareRevision = Buffer.ReadUShort(Offset.ImHardwareRevision + offset, Endianity.Big);
        }

        private new static class Offset {
            public const int ImUniqueIdentifier = 0;
            public const int AmLocation = 16;
            public const int ImAnnotation = 32;
            public const int ImOrderId = 96;
            public const int AmSoftwareRevision = 160;
            public const int AmHardwareRevision = 224;
            public const int ImSerialNumber = 288;
            public const int ImSoftwareRevision = 304;
            public const int AmDeviceIdentification = 308;
            public const int AmTypeIdentification = 316;
            public const int ImHardwareRevision = 318;
        }

    }
}
