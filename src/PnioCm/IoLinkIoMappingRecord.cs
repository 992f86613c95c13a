/*
 * Parses an IO-Link IO mapping record at construction. The first eight bytes are a big-endian
 * ushort signature and six single bytes. Then come PortCount entries of eight bytes each, each
 * wrapped as an IoLinkIoMappingPort over the same buffer.
 */
using System.Collections.Generic;
using System.Linq;

namespace PcapDotNet.Packets.PnioCm
{
    public class IoLinkIoMappingRecord : Datagram
    {
        public IoLinkIoMappingRecord(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseData();
        }

        /// <summary>
        /// Signature 
        /// </summary>
        public ushort Signature { get; private set; }

        /// <summary>
        /// Version 
        /// </summary>
        public byte Version { get; private set; }

        /// <summary>
        /// Port Count 
        /// </summary>
        public byte PortCount { get; private set; }

        /// <summary>
        /// InputLength 
        /// </summary>
        public byte InputLength { get; private set; }

        /// <summary>
        /// OutputLength 
        /// </summary>
        public byte OutputLength { get; private set; }

        /// <summary>
        /// Port Quality Offset Byte 
        /// </summary>
        public byte PortQualityOffsetByte { get; private set; }

        /// <summary>
        /// Port Quality Offset Bit 
        /// </summary>
        public byte PortQualityOffsetBit { get; private set; }

        /// <summary>
        /// True if Port Quality Offset Byte == 0xFE
        /// </summary>
        public bool IsEnabledPortQualifier { get; private set; }

        /// <summary>
        /// IO-Link IO Mapping Port 
        /// </summary>
        public List<IoLinkIoMappingPort> Ports { get; private set; }

        private void ParseData()
        {
            this.Ports = new List<IoLinkIoMappingPort>();
            Signature = this.ReadUShort(Offset.Signature, Endianity.Big);
            Version = this.ReadBytes(Offset.Version, sizeof(byte)).First();
            PortCount = this.ReadBytes(Offset.PortCount, sizeof(byte)).First();
            InputLength = this.ReadBytes(Offset.InputLength, sizeof(byte)).First();
            OutputLength = this.ReadBytes(Offset.OutputLength, sizeof(byte)).First();
            PortQualityOffsetByte = this.ReadBytes(Offset.PortQualityOffsetByte, sizeof(byte)).First();
            PortQualityOffsetBit = this.ReadBytes(Offset.PortQualityOffsetBit, sizeof(byte)).First();
            // Only a byte equal to PortQualifier.On sets the flag. PortQualityOffsetByte keeps the
            // raw value either way.
            IsEnabledPortQualifier = PortQualityOffsetByte == (byte)PortQualifier.On;

            // Port entries begin directly after the eight-byte header, at 0x08.
            int offset = Offset.Ports;
            for (int i = 0; i < this.PortCount; i++)
            {
                // The loop stops when the next eight-byte entry would pass Length. Example: with
                // Length 24 and PortCount 3, ports at 8 and 16 fit, but the third would end at 32,
                // which is more than 24, so Ports holds two.
                if (offset + 0x08 > this.Length)
                {
                    break;
                }

                // StartOffset is added because IoLinkIoMappingPort takes an offset into the whole
                // buffer, while offset here is record-relative.
                IoLinkIoMappingPort p = new IoLinkIoMappingPort(this.Buffer, StartOffset + offset, 0x08);
                Ports.Add(p);
                offset = offset + 0x08;
            }
        }

        private static class Offset
        {
            public const int Signature = 0;
            public const int Version = 0x0002;
            public const int PortCount = 0x0003;
            public const int InputLength = 0x0004;
            public const int OutputLength = 0x0005;
            public const int PortQualityOffsetByte = 0x0006;
            public const int PortQualityOffsetBit = 0x0007;
            public const int Ports = 0x0008;
        }
    }
}
