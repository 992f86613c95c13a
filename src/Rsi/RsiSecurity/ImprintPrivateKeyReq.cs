/*
 * Reads and writes a 16-bit credential id followed by a 16-bit length and that many private-key
 * bytes. On output, the length is always derived from the key array rather than stored separately.
 */
using System;

namespace PcapDotNet.Packets.Rsi.RsiSecurity
{
    public class ImprintPrivateKeyReq : Datagram
    {
        public ImprintPrivateKeyReq(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            this.PrivateKey = new byte[]{};
            this.ParseBlocks();
        }

        public ImprintPrivateKeyReq() : base(new byte[0], 0, 0)
        {
            this.PrivateKey = new byte[]{};
        }

        public UInt16 CredentialId { get; set; }

        /// <summary>
        /// Keys longer than 65535 bytes are truncated to 16 bits in this value.
        /// </summary>
        public ushort PrivateKeyLength { get { return (ushort)this.PrivateKey.Length; } }

        public byte[] PrivateKey { get; set; }

        private void ParseBlocks()
        {
            var i = 0;
            this.CredentialId = this.ReadUShort(i, Endianity.Big);
            i += 2;
            // The key is read using the length taken from the data, and no padding follows it.
            var length = this.ReadUShort(i, Endianity.Big);
            i += 2;
            this.PrivateKey = this.ReadBytes(i, length);
            i += length;
        }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            buffer.Write(offset, this.CredentialId, endianity);
            offset += 2;

            buffer.Write(offset, this.PrivateKeyLength, endianity);
            offset += 2;

            foreach (var data in this.PrivateKey)
            {
                buffer.Write(offset, data);
                offset += 1;
            }

            return offset;
        }

        public ushort CalculateLength()
        {
            // Example: a 10-byte key gives 4 + 10 = 14.
            return (ushort)(4 + PrivateKeyLength);
        }
    }
}
