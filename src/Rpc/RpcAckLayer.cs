using System;

namespace PcapDotNet.Packets.Rpc
{
    /// <summary>
    /// Acknowledgement header of the call protocol; integer fields follow the byte order in
    /// DataRepresentation.
    /// </summary>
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

        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            // Only the integer byte order is taken from the data representation; single bytes need
            // none.
            var endianity = this.DataRepresentation.IntegerRepresentation == RpcByteOrder.LittleEndian ? Endianity.Small : Endianity.Big;

            var localStartOffset = startOffset;

            buffer.Write(localStartOffset, this.Version);
            localStartOffset += 1;

            buffer.Write(localStartOffset, (byte) this.PacketType);
            localStartOffset += 1;

            buffer.Write(localStartOffset, this.Flags1);
            localStartOffset += 1;


            buffer.Write(localStartOffset, this.Flags2);
            localStartOffset += 1;


            localStartOffset = this.DataRepresentation.Write(buffer, localStartOffset);

            buffer.Write(localStartOffset, this.SerialHigh);
            localStartOffset += 1;

            // objectUuid
            localStartOffset = this.ObjectUuid.Write(buffer, localStartOffset, endianity);

            // interfaceUuid
            localStartOffset = this.Interface.Write(buffer, localStartOffset, endianity);

            // activityUuid
            localStartOffset = this.Activity.Write(buffer, localStartOffset, endianity);
           
            
            buffer.Write(localStartOffset, this.ServerBootTime, endianity);
            localStartOffset += 4;


            buffer.Write(localStartOffset, this.InterfaceVersion, endianity);
            localStartOffset += 4;


            buffer.Write(localStartOffset, this.SequenceNum, endianity);
            localStartOffset += 4;


            // Narrowed through byte, so op numbers above 255 lose their high bits.
            buffer.Write(localStartOffset, (ushort) (byte) this.OpNum, endianity);
            localStartOffset += 2;

            buffer.Write(localStartOffset, this.InterfaceHint, endianity);
            localStartOffset += 2;

            buffer.Write(localStartOffset, this.ActivityHint, endianity);
            localStartOffset += 2;

            buffer.Write(localStartOffset, this.FragmentLength, endianity);
            localStartOffset += 2;

            buffer.Write(localStartOffset, this.FragmentNum, endianity);
            localStartOffset += 2;


            buffer.Write(localStartOffset, this.AuthProto);
            localStartOffset += 1;

            buffer.Write(localStartOffset, this.SerialLow);
            localStartOffset += 1;
        }

        /// <summary>
        /// Reported as 80 bytes regardless of what Write actually puts out.
        /// </summary>
        public override int Length => 80;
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
