/*
 * Models a security request block: a block header, a 16-bit security operation and, for the
 * imprint operations, one nested request carrying key or certificate data. Parsing reads the
 * header and operation, then hands the rest of the datagram to the nested parser that the
 * operation selects. When building, reading any of the three nested-request properties creates an
 * empty instance and sets the operation to match. Write then recomputes the block header from
 * CalculateLength and emits the header, the operation, each nested request that exists, and zero
 * padding to a four-byte boundary.
 */
namespace PcapDotNet.Packets.Rsi.RsiSecurity
{
    using PcapDotNet.Packets.PnioCm;

    public class RsiSecurityReq : Datagram
    {
        /// <summary>
        /// Write and CalculateLength check these backing fields directly, so they do not trigger
        /// the getters' create-on-read side effect.
        /// </summary>
        private ImprintPrivateKeyReq imprintPrivateKeyReq;
        private ImprintEECertificationPathReq imprintEECertificationPathReq;
        private ImprintTrustedCaCertificateReq imprintTrustedCaCertificate;

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int SecurityOperation = BlockHeader + IodBlockHeader.Size;
        }

        public RsiSecurityReq(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        public RsiSecurityReq() : base(new byte[0], 0, 0)
        {
            // Header for an empty request; Write replaces it with one carrying the computed
            // length.
            this.BlockHeader = new IodBlockHeader((ushort)CmBlockType.SecurityRequestBlock, 12, 1, 0);
        }

        public IodBlockHeader BlockHeader { get; set; }

        public SecurityOperationEnum SecurityOperation { get; set; }

        public ImprintPrivateKeyReq ImprintPrivateKeyReq
        {
            get
            {
                // Reading this property on an object without the nested request both creates it
                // and overwrites SecurityOperation. The setter leaves SecurityOperation unchanged.
                if (imprintPrivateKeyReq == null)
                {
                    imprintPrivateKeyReq = new ImprintPrivateKeyReq();
                    SecurityOperation = SecurityOperationEnum.ImprintPrivateKey;
                }
                return imprintPrivateKeyReq;
            }
            set { imprintPrivateKeyReq = value; }
        }

        public ImprintEECertificationPathReq ImprintEECertificationPathReq
        {
            get
            {
                if (imprintEECertificationPathReq == null)
                {
                    imprintEECertificationPathReq = new ImprintEECertificationPathReq();
                    SecurityOperation = SecurityOperationEnum.ImprintEECertificationPath;
                }
                return imprintEECertificationPathReq;
            }
            set { imprintEECertificationPathReq = value; }
        }

        public ImprintTrustedCaCertificateReq ImprintTrustedCaCertificateReq
        {
            get
            {
                if (imprintTrustedCaCertificate == null)
                {
                    imprintTrustedCaCertificate = new ImprintTrustedCaCertificateReq();
                    SecurityOperation = SecurityOperationEnum.ImprintTrustedCACertificate;
                }
                return imprintTrustedCaCertificate;
            }
            set { imprintTrustedCaCertificate = value; }
        }

        private void ParseBlocks()
        {
            int i = 0;
            // The header is taken from the datagram's own start, and the operation follows it.
            this.BlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            i += IodBlockHeader.Size;
            this.SecurityOperation = (SecurityOperationEnum)this.ReadUShort(i, Endianity.Big);
            i += 2;
            // RemoveEECertificationPathAndPrivateKey carries no further data, and any unlisted
            // operation leaves every nested request null. Assigning through the setters keeps the
            // operation that was read from the wire.
            switch (this.SecurityOperation)
            {
                case SecurityOperationEnum.ImprintPrivateKey:
                    this.ImprintPrivateKeyReq = new ImprintPrivateKeyReq(Buffer, StartOffset + i, Length - i);
                    break;
                case SecurityOperationEnum.ImprintEECertificationPath:
                    this.ImprintEECertificationPathReq = new ImprintEECertificationPathReq(Buffer, StartOffset + i, Length - i);
                    break;
                case SecurityOperationEnum.ImprintTrustedCACertificate:
                    this.ImprintTrustedCaCertificateReq = new ImprintTrustedCaCertificateReq(Buffer, StartOffset + i, Length - i);
                    break;
                case SecurityOperationEnum.RemoveEECertificationPathAndPrivateKey:
                    break;
            }
        }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            // The header is rebuilt here because its length depends on whichever nested requests
            // are currently set.
            this.BlockHeader = new IodBlockHeader((ushort)CmBlockType.SecurityRequestBlock, this.CalculateLength(), 1, 0);
            offset = this.BlockHeader.Write(buffer, offset, endianity);

            buffer.Write(offset, (ushort)this.SecurityOperation, endianity);
            offset += 2;

            if (imprintPrivateKeyReq != null)
            {
                offset = this.ImprintPrivateKeyReq.Write(buffer, offset, endianity);
            }

            if (imprintEECertificationPathReq != null)
            {
                offset = this.ImprintEECertificationPathReq.Write(buffer, offset, endianity);
            }

            if (imprintTrustedCaCertificate != null)
            {
                offset = this.ImprintTrustedCaCertificateReq.Write(buffer, offset, endianity);
            }

            // Padding counts from the buffer offset, so the block ends on a four-byte boundary of
            // the buffer.
            var padding = this.GetPadding(offset);

            for (int i = 0; i < padding; i++)
            {
                buffer.Write(offset, (byte)0);
                offset += 1;
            }

            return offset;
        }

        public byte[] GetBytes()
        {
            // The four extra bytes sit outside the computed block length. Example: a 10-byte
            // private key gives 4 + 14 = 18, padded to 20, so the buffer is 24 bytes.
            var buffer = new byte[this.CalculateLength() + 4];
            this.Write(buffer, 0, Endianity.Big);
            return buffer;
        }

        private ushort CalculateLength()
        {
            // The count starts at 4 before any nested request is added. If more than one nested
            // request is set, all their sizes are summed, just as Write emits all of them.
            var length = 4;

            if (imprintPrivateKeyReq != null)
            {
                length += this.ImprintPrivateKeyReq.CalculateLength();
            }

            if (imprintEECertificationPathReq != null)
            {
                length += this.ImprintEECertificationPathReq.CalculateLength();
            }

            if (imprintTrustedCaCertificate != null)
            {
                length += this.ImprintTrustedCaCertificateReq.CalculateLength();
            }

            length += GetPadding(length);

            return (ushort) length;
        }

        private int GetPadding(int offset)
        {
            return (4 - offset % 4) % 4;
        }
    }
}
