/*
 * Wraps an RSI request payload and decodes its first four bytes at construction as a big-endian
 * operation/offset word. The remaining bytes are exposed as a typed request chosen by that word's
 * operation number. Each typed property checks the operation number; when it matches, the property
 * takes everything after the four-byte prefix and builds the matching parser on first access,
 * caching it in a private field. When the operation does not match, the property returns null
 * because its field is never set. Read and ReadNotification share one parser type, as do
 * ReadImplicit and ReadConnectionless.
 */
using PcapDotNet.Packets.PnioCm;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiRequest : Datagram
    {
        /// <summary>
        /// Lazily built parsers, one per operation; at most the one matching FOpnumOffset.OpNum is
        /// ever filled.
        /// </summary>
        private RsiConnectReq connect;
        private RsiWriteReq prmWriteEnd;
        private RsiReadReq read;
        private RsiWriteReq prmWriteMore;
        private RsiWriteReq write;
        private RsiControlReq control;
        private RsiReadImplicitReq readImplicit;
        private RsiReadImplicitReq readConnectionless;
        private RsiReadReq readNotification;

        /// <summary>
        /// The payload starts right after the four-byte operation word at offset 0.
        /// </summary>
        private static class Offset
        {
            public const int FOpnumOffset = 0;
            public const int Payload = FOpnumOffset + 4;
        }

        public RsiRequest(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            // Runs before any property is read, so FOpnumOffset is always set once construction
            // finishes.
            this.ParseBlocks();
        }

        public RsiFOpnumOffset FOpnumOffset { get; private set; }

        private void ParseBlocks()
        {
            // Read big-endian regardless of any byte order carried elsewhere in the packet.
            this.FOpnumOffset = new RsiFOpnumOffset(this.ReadUInt(Offset.FOpnumOffset, Endianity.Big));
        }

        public RsiConnectReq Connect
        {
            get
            {
                // Example: a 40-byte datagram with OpNum Connect yields a 36-byte body starting at
                // offset 4. The body is read again on each call, but the parser object is created
                // only the first time.
                if (this.FOpnumOffset.OpNum == RsiOpNum.Connect)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.connect = this.connect ?? new RsiConnectReq(rpcBody, 0, rpcBody.Length);
                }
                return this.connect;
            }
        }

        /// <summary>
        /// Uses the same parser type as ReadConnectionless; only the operation number decides which
        /// property returns it.
        /// </summary>
        public RsiReadImplicitReq ReadImplicit
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.ReadImplicit)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.readImplicit = this.readImplicit ?? new RsiReadImplicitReq(rpcBody, 0, rpcBody.Length);
                }

                return this.readImplicit;
            }
        }


        public RsiReadImplicitReq ReadConnectionless
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.ReadConnectionless)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.readConnectionless = this.readConnectionless ?? new RsiReadImplicitReq(rpcBody, 0, rpcBody.Length);
                }

                return this.readConnectionless;
            }
        }

        public RsiWriteReq PrmWriteEnd
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.PrmWriteEnd)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.prmWriteEnd = this.prmWriteEnd ?? new RsiWriteReq(rpcBody, 0, rpcBody.Length);
                }
                return this.prmWriteEnd;
            }
        }

        public RsiWriteReq PrmWriteMore
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.PrmWriteMore)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.prmWriteMore = this.prmWriteMore ?? new RsiWriteReq(rpcBody, 0, rpcBody.Length);
                }
                return this.prmWriteMore;
            }
        }

        /// <summary>
        /// Shares RsiReadReq with ReadNotification.
        /// </summary>
        public RsiReadReq Read
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.Read)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.read = this.read ?? new RsiReadReq(rpcBody, 0, rpcBody.Length);
                }
                return this.read;
            }
        }

        public RsiReadReq ReadNotification
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.ReadNotification)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.readNotification = this.readNotification ?? new RsiReadReq(rpcBody, 0, rpcBody.Length);
                }
                return this.readNotification;
            }
        }

        public RsiWriteReq Write
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.Write)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.write = this.write ?? new RsiWriteReq(rpcBody, 0, rpcBody.Length);
                }
                return this.write;
            }
        }

        /// <summary>
        /// Like every property here, this returns null unless the operation number matches.
        /// </summary>
        public RsiControlReq Control
        {
            get
            {
                if (this.FOpnumOffset.OpNum == RsiOpNum.Control)
                {
                    byte[] rpcBody = this.ReadBytes(Offset.Payload, this.Length - Offset.Payload);
                    this.control = this.control ?? new RsiControlReq(rpcBody, 0, rpcBody.Length);
                }
                return this.control;
            }
        }
    }
}
