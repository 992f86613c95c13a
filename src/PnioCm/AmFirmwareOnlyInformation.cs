/*
 * Parses the firmware-only record from the start of Buffer. The fixed layout is: a 16-byte UUID, a
 * 16-byte location, three 64-byte UTF-8 strings, a 16-byte serial number, a 4-byte software
 * revision, an 8-byte device identification and a ushort type identification. The device
 * identification, location and UUID are copied into fresh arrays and parsed at offset 0. Strings
 * are decoded over their full fixed width and passed through ValidateString.
 */
using PcapDotNet.Packets.Rpc;
using System;
using System.Text;

namespace PcapDotNet.Packets.PnioCm {
    public class AmFirmwareOnlyInformation : AmInformationBase {
        public AmFirmwareOnlyInformation(byte[] buffer, int offset, int length) : base(buffer, offset, length) {
        }
        protected override void ParseBlocks() {
            int offset = 0;
            // The record ends at byte 254, since the type identification sits at 252. A longer
            // array moves every field by 2, so 254 bytes read from 0 and 256 read from 2. The test
            // uses Buffer.Length, the whole array, not this datagram's Length.
            if (Buffer.Length > 254) {
                offset = 2;
            }
            ImUniqueIdentifier = new RpcObjectUuid(Buffer.ReadBytes(Offset.ImUniqueIdentifier + offset, 16), Endianity.Big);
            AmLocation = new AmLocation(Buffer.ReadBytes(Offset.AmLocation + offset, 16), 0, 16);
            ImAnnotation = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImAnnotation + offset, 64));
            ImOrderId = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImOrderId + offset, 64));
            AmSoftwareRevision = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.AmSoftwareRevision + offset, 64));
            ImSerialNumber = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImSerialNumber + offset, 16));
            ImSoftwareRevision = new ImSoftwareRevision(ReadBytes(Offset.ImSoftwareRevision + offset, 4), 0, 4);
            AmDeviceIdentification = new AmDeviceIdentification(Buffer.ReadBytes(Offset.AmDeviceIdentification + offset, 8), 0, 8);
            AmTypeIdentification = Buffer.ReadUShort(Offset.AmTypeIdentification + offset, Endianity.Big);
        }

        private new static class Offset {
            public const int ImUniqueIdentifier = 0;
            public const int AmLocation = 16;
            public const int ImAnnotation = 32;
            public const int ImOrderId = 96;
            public const int AmSoftwareRevision = 160;
            public const int ImSerialNumber = 224;
            public const int ImSoftwareRevision = 240;
            public const int AmDeviceIdentification = 244;
            public const int AmTypeIdentification = 252;
        }
    }
}
