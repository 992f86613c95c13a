/*
 * Serializes a fixed-layout RPC packet header into a buffer from its settable properties, and
 * compares two such layers field by field. Write emits the fields in wire order. It picks the byte
 * order once from the data representation's integer format and applies it to every multi-byte
 * field and UUID, while single bytes and the data representation itself are written as they are.
 * Length reports a fixed size, and Equals treats two layers as equal only when every property
 * matches.
 */
using System;

namespace PcapDotNet.Packets.Rpc
{
    public class RpcAckLayer : Layer
    {
        public byte Version { get; set; }
        public RpcPacketType PacketType { get; set; }
        public byte Flags1 { get; set; }
        public byte Flags2 { get; set; }
        public RpcDataRepresentation DataRepresentation { get; set; }
        public byte SerialHigh { get; set; }
        public RpcObjectUuid ObjectUuid { get; set; }
        public RpcObjectUuid Interface { get; set; }
        public RpcObjectUuid Activity { get; set; }
        public UInt32 ServerBootTime { get; set; }
        public UInt32 InterfaceVersion { get; set; }
        public UInt32 SequenceNum { get; set; }
        public RpcOperation OpNum { get; set; }
        public UInt16 InterfaceHint { get; set; }
        public UInt16 ActivityHint { get; set; }
        public UInt16 FragmentLength { get; set; }
        public UInt16 FragmentNum { get; set; }
        public byte AuthProto { get; set; }
        public byte SerialLow { get; set; }

        /// <summary>
        /// Each step advances offset by the bytes it wrote, so the order of the writes is the wire
        /// layout, and reordering them shifts every later field. The fixed-width fields here total
        /// 29 bytes, which leaves 51 of the 80 reported by Length for the data representation and
        /// the three UUIDs.
        /// </summary>
        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            // Little-endian integer representation selects Endianity.Small; any other value falls
            // through to big-endian.
            var endianity = this.DataRepresentation.IntegerRepresentation == RpcByteOrder.LittleEndian ? Endianity.Small : Endianity.Big;

            var offset = startOffset;

            buffer.Write(offset, this.Version);
            offset += 1;

            buffer.Write(offset, (byte) this.PacketType);
            offset += 1;

            buffer.Write(offset, this.Flags1);
            offset += 1;


            buffer.Write(offset, this.Flags2);
            offset += 1;


            // The data representation writer returns the next offset itself, so its size is not
            // hard-coded here.
            offset = this.DataRepresentation.Write(buffer, offset);

            buffer.Write(offset, this.SerialHigh);
            offset += 1;

            // objectUuid
            offset = this.ObjectUuid.Write(buffer, offset, endianity);

            // interfaceUuid
            offset = this.Interface.Write(buffer, offset, endianity);

            // activityUuid
            offset = this.Activity.Write(buffer, offset, endianity);
           
            
            // From here on, every multi-byte field uses the byte order chosen above.
            buffer.Write(offset, this.ServerBootTime, endianity);
            offset += 4;


            buffer.Write(offset, this.InterfaceVersion, endianity);
            offset += 4;


            buffer.Write(offset, this.SequenceNum, endianity);
            offset += 4;


            // The operation is narrowed to its low byte before widening, so the two-byte field
            // always carries zero in its high byte.
            buffer.Write(offset, (ushort) (byte) this.OpNum, endianity);
            offset += 2;

            buffer.Write(offset, this.InterfaceHint, endianity);
            offset += 2;

            buffer.Write(offset, this.ActivityHint, endianity);
            offset += 2;

            buffer.Write(offset, this.FragmentLength, endianity);
            offset += 2;

            buffer.Write(offset, this.FragmentNum, endianity);
            offset += 2;


            buffer.Write(offset, this.AuthProto);
            offset += 1;

            buffer.Write(offset, this.SerialLow);
            offset += 1;
        }

        /// <summary>
        /// Fixed size that does not depend on the property values.
        /// </summary>
        public override int Length => 80;
        /// <summary>
        /// A null or non-RpcAckLayer argument yields false. The reference-typed fields go through
        /// object.Equals, so two nulls count as equal.
        /// </summary>
        public override bool Equals(Layer other)
        {
            var otherLayer = other as RpcAckLayer;
            return otherLayer != null &&
                   this.Version == otherLayer.Version &&
                   this.PacketType == otherLayer.PacketType &&
                   this.Flags1 == otherLayer.Flags1 &&
                   this.Flags2 == otherLayer.Flags2 &&
                   object.Equals(this.DataRepresentation, otherLayer.DataRepresentation) &&
                   this.SerialHigh == otherLayer.SerialHigh &&
                   object.Equals(this.ObjectUuid, otherLayer.ObjectUuid) &&
                   object.Equals(this.Interface, otherLayer.Interface) &&
                   object.Equals(this.Activity, otherLayer.Activity) &&
                   this.ServerBootTime == otherLayer.ServerBootTime &&
                   this.InterfaceVersion == otherLayer.InterfaceVersion &&
                   this.SequenceNum == otherLayer.SequenceNum &&
                   this.OpNum == otherLayer.OpNum &&
                   this.InterfaceHint == otherLayer.InterfaceHint &&
                   this.ActivityHint == otherLayer.ActivityHint &&
                   this.FragmentLength == otherLayer.FragmentLength &&
                   this.FragmentNum == otherLayer.FragmentNum &&
                   this.AuthProto == otherLayer.AuthProto &&
                   this.SerialLow == otherLayer.SerialLow;
        }
    }
}
