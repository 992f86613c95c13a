/*
 * Parses one fixed eight-byte port entry of an IO-Link IO mapping at construction, one byte per
 * field at offsets 0-7. Each of the two length bytes is split into a top-bit flag and a seven-bit
 * length. IoLinkIoMappingRecord creates these entries at eight-byte steps over its own buffer.
 */
using System.Linq;

namespace PcapDotNet.Packets.PnioCm
{
    public class IoLinkIoMappingPort : Datagram
    {
        public IoLinkIoMappingPort(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseData();
        }

        /// <summary>
        /// PortNumber 
        /// </summary>
        public byte PortNumber { get; private set; }

        /// <summary>
        /// PortLength 
        /// </summary>
        public byte PortLength { get; private set; }

        /// <summary>
        /// Input offset byte 
        /// </summary>
        public byte InputOffsetByte { get; private set; }

        /// <summary>
        /// Input offset bit 
        /// </summary>
        public byte InputOffsetBit { get; private set; }

        /// <summary>
        /// Input is in bits 
        /// </summary>
        public bool IsInputLengthInBits { get; private set; }

        /// <summary>
        /// Input Length
        /// </summary>
        public byte InputLength { get; private set; }

        /// <summary>
        /// Output offset byte 
        /// </summary>
        public byte OutputOffsetByte { get; private set; }

        /// <summary>
        /// Output offset bit 
        /// </summary>
        public byte OutputOffsetBit { get; private set; }

        /// <summary>
        /// Output is in bits 
        /// </summary>
        public bool IsOutputLengthInBits { get; private set; }

        /// <summary>
        /// Output Length
        /// </summary>
        public byte OutputLength { get; private set; }

        private void ParseData()
        {
            // Each single byte is read as a one-byte array and then First() is taken, which gives
            // the byte at that offset relative to StartOffset.
            PortNumber = this.ReadBytes(Offset.PortNumber, sizeof(byte)).First();
            PortLength = this.ReadBytes(Offset.PortLength, sizeof(byte)).First();
            InputOffsetByte = this.ReadBytes(Offset.InputOffsetByte, sizeof(byte)).First();
            InputOffsetBit = this.ReadBytes(Offset.InputOffsetBit, sizeof(byte)).First();
            var inputLength = this.ReadBytes(Offset.InputLength, sizeof(byte)).First();
            // Bit 7 marks the length as counted in bits. Example: 0x85 gives IsInputLengthInBits
            // true and InputLength 5, while 0x05 gives false and 5.
            IsInputLengthInBits = (inputLength & 0x80) == 0x80;
            // Masking with 0x7F keeps InputLength in the range 0-127.
            InputLength = (byte)(inputLength & 0x7F);
            OutputOffsetByte = this.ReadBytes(Offset.OutputOffsetByte, sizeof(byte)).First();
            OutputOffsetBit = this.ReadBytes(Offset.OutputOffsetBit, sizeof(byte)).First();
            var outputLength = this.ReadBytes(Offset.OutputLength, sizeof(byte)).First();
            // The output length byte at offset 7 is split by the same rule as the input length
            // byte.
            IsOutputLengthInBits = (outputLength & 0x80) == 0x80;
            OutputLength = (byte)(outputLength & 0x7F);
        }

        /// <summary>
        /// The eight offsets fill exactly the 0x08 bytes that IoLinkIoMappingRecord allots to each
        /// port.
        /// </summary>
        private static class Offset
        {
            public const int PortNumber = 0;
            public const int PortLength = 1;
            public const int InputOffsetByte = 2;
            public const int InputOffsetBit = 3;
            public const int InputLength = 4;
            public const int OutputOffsetByte = 5;
            public const int OutputOffsetBit = 6;
            public const int OutputLength = 7;
        }
    }
}
