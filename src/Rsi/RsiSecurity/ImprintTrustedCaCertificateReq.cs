/*
 * Has the same shape as the private-key imprint: a 16-bit credential id, a 16-bit length and that
 * many certificate bytes, with no padding. Parsing fills the properties from the datagram, and
 * Write and CalculateLength rebuild the same bytes from those properties.
 */
using System;

namespace PcapDotNet.Packets.Rsi.RsiSecurity
{
    public class ImprintTrustedCaCertificateReq : Datagram
    {
        public ImprintTrustedCaCertificateReq(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            this.TrustedCACertificate = new byte[]{};
            this.ParseBlocks();
        }

        /// <summary>
        /// Starts with an empty certificate so the length and Write work before any assignment.
        /// </summary>
        public ImprintTrustedCaCertificateReq() : base(new byte[0], 0, 0)
        {
            this.TrustedCACertificate = new byte[] { };
        }

        public UInt16 CredentialId { get; set; }

        /// <summary>
        /// Derived from the array on every read, so it cannot drift from the certificate; sizes
        /// above 65535 wrap in the cast.
        /// </summary>
        public ushort TrustedCACertificateLength { get { return (ushort)this.TrustedCACertificate.Length; } }

        public byte[] TrustedCACertificate { get; set; }

        private void ParseBlocks()
        {
            var i = 0;
            this.CredentialId = this.ReadUShort(i, Endianity.Big);
            i += 2;
            var length = this.ReadUShort(i, Endianity.Big);
            i += 2;
            this.TrustedCACertificate = this.ReadBytes(i, length);
            i += length;
        }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            buffer.Write(offset, this.CredentialId, endianity);
            offset += 2;

            buffer.Write(offset, this.TrustedCACertificateLength, endianity);
            offset += 2;

            foreach (var data in this.TrustedCACertificate)
            {
                buffer.Write(offset, data);
                offset += 1;
            }

            return offset;
        }

        public ushort CalculateLength()
        {
            // Two bytes of id plus two of length, then the certificate; a 300-byte certificate
            // gives 304.
            return (ushort)(4 + TrustedCACertificateLength);
        }
    }
}
