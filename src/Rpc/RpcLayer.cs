/*
 * Builds an RPC header for sending. Write lays out the fields in header order from the given
 * offset, using the byte order picked from DataRepresentation for every multibyte field and UUID,
 * then appends FragmentData one byte at a time. Length reports 80 plus the fragment data size,
 * which is what Write emits.
 */
using System.Linq;
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.Rpc
{
    public class RpcLayer : Layer
    {
        #region Header Fields
        public byte Version { get; set; }
        public RpcPacketType PacketType { get; set; }
        public byte Flags1 { get; set; }
        public byte Flags2 { get; set; }
        public RpcDataRepresentation DataRepresentation { get; set; }
        public byte SerialHigh { get; set; }

        public RpcObjectUuid ObjectUuid { get; set; }

        public RpcObjectUuid Interface { get; set; }

        public RpcObjectUuid Activity { get; set; }

        public uint ServerBootTime { get; set; }

        public uint InterfaceVersion { get; set; }

        public uint SequenceNum { get; set; }

        public RpcOperation OpNum { get; set; }

        public ushort InterfaceHint { get; set; }

        public ushort ActivityHint { get; set; }

        public ushort FragmentLength { get; set; }

        public ushort FragmentNum { get; set; }

        public byte AuthProto { get; set; }

        public byte SerialLow { get; set; }

        public byte[] FragmentData { get; set; }
        #endregion


        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            // DataRepresentation must be set before writing, because both the byte order and the
            // three representation bytes come from it. ObjectUuid, Interface and Activity must be
            // set too, or dereferencing them throws.
            Endianity rpcDceEndianity = DataRepresentation.IntegerRepresentation == RpcByteOrder.LittleEndian ? Endianity.Small : Endianity.Big;

            int offset = startOffset;
            buffer.Write(offset, Version);
            offset += sizeof(byte);
            buffer.Write(offset, (byte)PacketType);
            offset += sizeof(byte);
            buffer.Write(offset, Flags1);
            offset += sizeof(byte);
            buffer.Write(offset, Flags2);
            offset += sizeof(byte);
            // Returns the offset past its three bytes, keeping the running offset in step.
            offset = DataRepresentation.Write(buffer, offset);
            buffer.Write(offset, SerialHigh);
            offset += sizeof(byte);
            // Each UUID writes 16 bytes and returns the next offset.
            offset = ObjectUuid.Write(buffer, offset, rpcDceEndianity);
            offset = Interface.Write(buffer, offset, rpcDceEndianity);
            offset = Activity.Write(buffer, offset, rpcDceEndianity);
            buffer.Write(offset, ServerBootTime, rpcDceEndianity);
            offset += sizeof(uint);
            buffer.Write(offset, InterfaceVersion, rpcDceEndianity);
            offset += sizeof(uint);
            buffer.Write(offset, SequenceNum, rpcDceEndianity);
            offset += sizeof(uint);
            buffer.Write(offset, (ushort)OpNum, rpcDceEndianity);
            offset += sizeof(ushort);
            buffer.Write(offset, InterfaceHint, rpcDceEndianity);
            offset += sizeof(ushort);
            buffer.Write(offset, ActivityHint, rpcDceEndianity);
            offset += sizeof(ushort);
            // Written exactly as set and not derived from FragmentData, so the caller must keep
            // the two consistent.
            buffer.Write(offset, FragmentLength, rpcDceEndianity);
            offset += sizeof(ushort);
            buffer.Write(offset, FragmentNum, rpcDceEndianity);
            offset += sizeof(ushort);
            // These two are single bytes, so the header ends at byte 80.
            buffer.Write(offset, AuthProto);
            offset += sizeof(byte);
            buffer.Write(offset, SerialLow);
            offset += sizeof(byte);

            // Apply fragmented data.
            if (FragmentData != null && FragmentData.Any()) {
                foreach (byte b in FragmentData) {
                    buffer.Write(offset, b);
                    offset += 1;
                }
            }
        }

        // this.length = 80 if the Data Field is not set
        public override int Length {
            get {
                // For example, 20 bytes of fragment data give a length of 100.
                if(FragmentData != null)
                    return this.FragmentData.Length + 80;

                return 80;
            }
        }
    }
}
