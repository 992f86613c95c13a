/*
 * Parses and builds a request carrying a credential id and a list of certificates. Each
 * certificate is stored as a two-byte length, its bytes, and zero padding to a four-byte boundary.
 * Parsing reads a six-byte header (id, two reserved bytes, count) and then up to count entries.
 * Write emits the same layout, and CalculateLength predicts the size Write produces when the
 * buffer offset starts four-byte aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PcapDotNet.Packets.Rsi.RsiSecurity
{
    public class ImprintEECertificationPathReq : Datagram
    {
        public ImprintEECertificationPathReq(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            CertificationPath = new List<byte[]>();
            this.ParseBlocks();
        }

        /// <summary>
        /// Empty instance for building a request by hand before calling Write.
        /// </summary>
        public ImprintEECertificationPathReq() : base(new byte[0], 0, 0)
        {
            this.CertificationPath = new List<byte[]>();
        }

        public UInt16 CredentialId { get; set; }

        public List<byte[]> CertificationPath { get; set; }

        private void ParseBlocks()
        {
            var i = 0;
            this.CredentialId = this.ReadUShort(i, Endianity.Big);
            i += 2;
            i += 2; // skip 2 Reserved
            var certificateCount = this.ReadUShort(i, Endianity.Big);
            i += 2;
            // Stops early, keeping the entries read so far, when the next length field or the
            // certificate it announces would run past the end of the datagram.
            for (int k = 0; k < certificateCount; k++)
            {
                if (i + 2 > this.Length)
                {
                    break;
                }

                var pathLength = this.ReadUShort(i, Endianity.Big);
                i += 2;
                if (pathLength > this.Length - i)
                {
                    break;
                }

                var path = this.ReadBytes(i, pathLength);
                i += pathLength;

                // Padding is measured from the start of this datagram. Example: one 5-byte
                // certificate ends at offset 13, so 3 bytes of padding bring the next entry to
                // offset 16.
                var padding = this.GetPadding(i);
                i += padding;

                this.CertificationPath.Add(path);
            }
        }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            buffer.Write(offset, this.CredentialId, endianity);
            offset += 2;

            buffer.Write(offset, (byte)0);
            offset += 1;

            buffer.Write(offset, (byte)0);
            offset += 1;

            // The cast truncates the count to 16 bits.
            buffer.Write(offset, (ushort)this.CertificationPath.Count, endianity);
            offset += 2;

            foreach (var certificate in this.CertificationPath)
            {
                buffer.Write(offset, (ushort)certificate.Length, endianity);
                offset += 2;
                foreach (var childCertificateData in certificate)
                {
                    buffer.Write(offset, childCertificateData);
                    offset += 1;
                }

                // Here padding is measured from the offset in the target buffer.
                var padding = this.GetPadding(offset);

                for (var k = 0; k < padding; k++)
                {
                    buffer.Write(offset, (byte)0x0);
                    offset += 1;
                }
            }

            return offset;
        }

        private int GetPadding(int offset)
        {
            return (4 - offset % 4) % 4;
        }

        public ushort CalculateLength()
        {
            var length = 6;

            foreach (var childCertificate in this.CertificationPath)
            {
                length += 2;
                length += childCertificate.Length;
                // Same example as parsing: 6 + 2 + 5 = 13, padded to 16.
                length += GetPadding(length);
            }

            return (ushort) length;
        }
    }
}
