/*
 * Builds an RSI frame for sending from settable properties. WriteBytes lays down the 12-byte
 * header, an optional 4-byte fragment/opnum word, each non-null body in a fixed order, and finally
 * any raw fragment bytes. Each body's Write returns the next offset, which carries the position
 * along the chain. Length is whatever RsiLength was set to and is not computed from the contents,
 * so the caller must size it to cover everything written.
 */
using System.Linq;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiLayer : Layer
    {
        private int length;
        public ushort DestinationServiceAccessPoint { get; set; }
        public ushort SourceServiceAccessPoint { get; set; }
        public RsiPduType PduType { get; set; }
        public RsiAddFlags AddFlags { get; set; }
        public ushort SendSeqNum { get; set; }
        public ushort AckSeqNum { get; set; }
        public ushort VarPartLen { get; set; }

        public RsiFOpnumOffset FOpnumOffset { get; set; }

        public RsiConnectReq ConnectReq { get; set; }
        public RsiReadImplicitReq ReadImplicitReq { get; set; }
        public RsiWriteReq PrmWriteEndReq { get; set; }
        public RsiWriteReq PrmWriteMoreReq { get; set; }
        public RsiReadReq ReadReq { get; set; }
        public RsiWriteReq WriteReq { get; set; }
        public RsiControlReq ControlReq { get; set; }
        public RsiControlRes ControlRes { get; set; }
        public RsiError Error { get; set; }

        public byte[] FragmentData { get; set; }

        /// <summary>
        /// Ignores payloadLength and the neighbouring layers, and always writes big-endian.
        /// </summary>
        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            WriteBytes(buffer, startOffset, Endianity.Big);
        }

        /// <summary>
        /// skipHeader drops the 12-byte header plus the 4-byte opnum word where one is written,
        /// leaving only the body.
        /// </summary>
        public byte[] GetBytes(bool skipHeader = false)
        {
            // The array is sized from RsiLength, which must be at least as large as what
            // WriteBytes produces.
            var data = new byte[Length];
            WriteBytes(data, 0, Endianity.Big);
            if (skipHeader)
                return data.Skip(FOpnumOffset != null ? 16 : 12).ToArray();
            return data;
        }

        public void WriteBytes(byte[] buffer, int startOffset, Endianity endianity)
        {
            var bufferOffset = startOffset;
            buffer.Write(bufferOffset, DestinationServiceAccessPoint, endianity);
            bufferOffset += 2;
            buffer.Write(bufferOffset, SourceServiceAccessPoint, endianity);
            bufferOffset += 2;
            // PduType and AddFlags are used without a null check, so both must be set before
            // writing.
            buffer.Write(bufferOffset, PduType.PduType);
            bufferOffset += 1;
            buffer.Write(bufferOffset, AddFlags.AddFlags);
            bufferOffset += 1;
            buffer.Write(bufferOffset, SendSeqNum, endianity);
            bufferOffset += 2;
            buffer.Write(bufferOffset, AckSeqNum, endianity);
            bufferOffset += 2;
            buffer.Write(bufferOffset, VarPartLen, endianity);
            bufferOffset += 2;

            // The 4-byte word is written only when FOpnumOffset is set, and it moves every body
            // start from offset 12 to 16.
            if (FOpnumOffset != null)
            {
                buffer.Write(bufferOffset, FOpnumOffset.FOpnumOffset, endianity);
                bufferOffset += 4;
            }

            // More than one body may be set at once; they are then written back to back in this
            // order.
            if (ConnectReq != null)
            {
                bufferOffset = ConnectReq.Write(buffer, bufferOffset, endianity);
            }

            if (ReadImplicitReq != null)
            {
                bufferOffset = ReadImplicitReq.Write(buffer, bufferOffset, endianity);
            }

            if (PrmWriteEndReq != null)
            {
                bufferOffset = PrmWriteEndReq.Write(buffer, bufferOffset, endianity);
            }

            if (PrmWriteMoreReq != null)
            {
                bufferOffset = PrmWriteMoreReq.Write(buffer, bufferOffset, endianity);
            }

            if (ReadReq != null)
            {
                bufferOffset = ReadReq.Write(buffer, bufferOffset, endianity);
            }

            if (WriteReq != null)
            {
                bufferOffset = WriteReq.Write(buffer, bufferOffset, endianity);
            }

            if (ControlReq != null)
            {
                bufferOffset = ControlReq.Write(buffer, bufferOffset, endianity);
            }

            if (ControlRes != null)
            {
                bufferOffset = ControlRes.Write(buffer, bufferOffset, endianity);
            }

            if (Error != null)
            {
                bufferOffset = Error.Write(buffer, bufferOffset, endianity);
            }

            // Raw fragment bytes go last, after any body, and an empty array writes nothing.
            if (FragmentData != null && FragmentData.Length != 0)
            {
                buffer.Write(ref bufferOffset, FragmentData);
            }
        }

        /// <summary>
        /// Sets the value that Length reports and that GetBytes uses to size its array.
        /// </summary>
        public int RsiLength
        {
            get => length;
            set => length = value;
        }

        public override int Length => length;
    }
}
