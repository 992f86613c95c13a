/*
 * Wraps an RSI response payload whose first four bytes are decoded big-endian at construction into
 * an operation/offset word. The bytes after them form the body of a typed response selected by
 * that word's operation number. Each typed property returns null unless the operation matches; on
 * a match it takes the body from offset 4 to the end and wraps it in the matching parser. Most
 * properties keep the first parser they build and return it on later calls, while Connect builds a
 * fresh one on every matching access. The four read variants all use RsiReadRes.
 */
using PcapDotNet.Packets.PnioCm;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiResponse : Datagram
    {
        /// <summary>
        /// Per-operation parser cache; only the field for the operation in FOpnumOffset is ever
        /// assigned.
        /// </summary>
        private RsiConnectRes connect;
        private RsiWriteRes prmWriteEnd;
        private RsiReadRes read;
        private RsiWriteRes prmWriteMore;
        private RsiWriteRes write;
        private RsiControlRes control;
        private static class Offset
        {
            public const int FOpnumOffset = 0;
            public const int Payload = FOpnumOffset + 4;
        }
        private RsiReadRes readNotification;
        private RsiReadRes readImplicit;
        private RsiReadRes readReadConnectionless;

        public RsiResponse(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            // Decodes the operation word up front so every property can branch on it.
            this.ParseBlocks();
        }

        public RsiFOpnumOffset FOpnumOffset { get; private set; }

        private void ParseBlocks()
        {
            // The operation word is always read big-endian.
            this.FOpnumOffset = new RsiFOpnumOffset(this.ReadUInt(Offset.FOpnumOffset, Endianity.Big));
        }

        public RsiConnectRes Connect
        {
            get
            {
                // Unlike the other properties, this assigns without a null check. Each matching
                // call therefore parses the body again and returns a new object rather than a
                // cached one.
                if (this.FOpnumOffset.OpNum == RsiOpNum.Connect)
                {
                    // Example: a 20-byte datagram gives a 16-byte body, since the first 4 bytes
                    // hold the operation word.
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.connect = new RsiConnectRes(rpcBody, 0, rpcBody.Length);
                }
                return this.connect;
            }
        }

        /// <summary>
        /// Shares RsiWriteRes with PrmWriteMore and RsiWrite; the operation number alone picks the
        /// property.
        /// </summary>
        public RsiWriteRes PrmWriteEnd
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.PrmWriteEnd)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.prmWriteEnd = this.prmWriteEnd ?? new RsiWriteRes(rpcBody, 0, rpcBody.Length);
                }
                return this.prmWriteEnd;
            }
        }

        public RsiWriteRes PrmWriteMore
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.PrmWriteMore)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.prmWriteMore = this.prmWriteMore ?? new RsiWriteRes(rpcBody, 0, rpcBody.Length);
                }
                return this.prmWriteMore;
            }
        }

        /// <summary>
        /// Read, ReadNotification, ReadImplicit and ReadConnectionless responses all parse as
        /// RsiReadRes, each cached in its own field.
        /// </summary>
        public RsiReadRes RsiRead
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.Read)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.read = this.read ?? new RsiReadRes(rpcBody, 0, rpcBody.Length);
                }
                return this.read;
            }
        }

        public RsiReadRes RsiReadNotification
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.ReadNotification)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.readNotification = this.readNotification ?? new RsiReadRes(rpcBody, 0, rpcBody.Length);
                }
                return this.readNotification;
            }
        }

        public RsiReadRes RsiReadImplicit
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.ReadImplicit)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.readImplicit = this.readImplicit ?? new RsiReadRes(rpcBody, 0, rpcBody.Length);
                }
                return this.readImplicit;
            }
        }

        public RsiReadRes RsiReadConnectionless
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.ReadConnectionless)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.readReadConnectionless = this.readReadConnectionless ?? new RsiReadRes(rpcBody, 0, rpcBody.Length);
                }
                return this.readReadConnectionless;
            }
        }

        public RsiWriteRes RsiWrite
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.Write)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.write = this.write ?? new RsiWriteRes(rpcBody, 0, rpcBody.Length);
                }
                return this.write;
            }
        }

        /// <summary>
        /// Returns null for any other operation.
        /// </summary>
        public RsiControlRes Control
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.Control)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.control = this.control ?? new RsiControlRes(rpcBody, 0, rpcBody.Length);
                }
                return this.control;
            }
        }
    }
}
