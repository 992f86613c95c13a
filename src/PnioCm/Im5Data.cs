/*
 * Parses an IM5 data block on construction into text and numeric identification fields at fixed
 * offsets. These are a 64-byte annotation and order id, two one-byte vendor id halves combined
 * into VendorId, a 16-byte serial number, a big-endian hardware revision, and a 4-byte software
 * revision handed to ImSoftwareRevision. Strings only have NULs removed and are trimmed, without
 * the printable-ASCII filter the IM records apply.
 */
using System;
using System.Text;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IM5 data.
    /// </summary>
    public class Im5Data : Datagram
    {
        public Im5Data(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader BlockHeader { get; set; }

        public string ImAnnotation { get; protected set; }

        public string ImOrderId { get; protected set; }

        public byte VendorIdHigh { get; protected set; }

        public byte VendorIdLow { get; protected set; }

        public ushort VendorId { get; protected set; }

        public string ImSerialNumber { get; protected set; }

        public ushort ImHardwareRevision { get; protected set; }

        public ImSoftwareRevision ImSoftwareRevision { get; protected set; }

        /// <summary>
        /// Delegates to ImSoftwareRevision, which the constructor always sets through ParseBlocks.
        /// </summary>
        public string SoftwareRevision
        {
            get
            {
                return ImSoftwareRevision.SoftwareRevision;
            }
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int ImAnnotation = 6;
            public const int ImOrderId = 70;
            public const int VendorIdHigh = 134;
            public const int VendorIdLow = 135;
            public const int ImSerialNumber = 136;
            public const int ImHardwareRevision = 152;
            public const int ImSoftwareRevision = 154;
        }

        private void ParseBlocks()
        {
            BlockHeader = new IodBlockHeader(Buffer, Offset.BlockHeader, IodBlockHeader.Size);

            ImAnnotation = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImAnnotation, 64));
            ImOrderId = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImOrderId, 64));
            VendorIdHigh = ReadByte(Offset.VendorIdHigh);
            VendorIdLow = ReadByte(Offset.VendorIdLow);
            // High byte shifted left by 8 and ORed with the low byte; for example, high 0x01 and
            // low 0x2A give VendorId 0x012A.
            VendorId = (ushort)(VendorIdHigh << 8 | VendorIdLow);
            ImSerialNumber = ValidateString(Encoding.UTF8.GetString(Buffer, Offset.ImSerialNumber, 16));
            ImHardwareRevision = Buffer.ReadUShort(Offset.ImHardwareRevision, Endianity.Big);
            // Passes the 4 revision bytes as their own array, read from position 0 with length 4.
            ImSoftwareRevision = new ImSoftwareRevision(Buffer.ReadBytes(Offset.ImSoftwareRevision, 4), 0, 4);
        }

        /// <summary>
        /// Unlike the IM records, other control and non-ASCII characters are kept; only NULs are
        /// dropped before trimming.
        /// </summary>
        protected string ValidateString(string originalString)
        {
            return originalString.Replace("\0", string.Empty).Trim();
        }
    }
}
