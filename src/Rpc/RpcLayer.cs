using System.Linq;
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.Rpc
{
    /// <summary>
    /// Builder for the 80-byte RPC header plus an optional fragment body. DataRepresentation,
    /// ObjectUuid, Interface and Activity must be non-null before Write is called.
    /// </summary>
    public class RpcLayer :  Layer
    {
        #region Header Fieldss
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



            // The byte order of every multi-byte field and UUID block follows DataRepresentation.
            // Changing it changes the layout on the wire.
            Endianity rpcDceEndianity = DataRepresentation.IntegerRepresentation == RpcByteOrder.LittleEndian ? Endianity.Small : Endianity.Big;

            int endOfHeaderOffset = startOffset;
            buffer.Write(endOfHeaderOffset, Version);
            endOfHeaderOffset += sizeof(byte);
            buffer.Write(endOfHeaderOffset, (byte)PacketType);
            endOfHeaderOffset += sizeof(byte);
            buffer.Write(endOfHeaderOffset, Flags1);
            endOfHeaderOffset += sizeof(byte);
            buffer.Write(endOfHeaderOffset, Flags2);
            endOfHeaderOffset += sizeof(byte);
            endOfHeaderOffset = DataRepresentation.Write(buffer, endOfHeaderOffset);
            buffer.Write(endOfHeaderOffset, SerialHigh);
            endOfHeaderOffset += sizeof(byte);
            endOfHeaderOffset = ObjectUuid.Write(buffer, endOfHeaderOffset, rpcDceEndianity);
            endOfHeaderOffset = Interface.Write(buffer, endOfHeaderOffset, rpcDceEndianity);
            endOfHeaderOffset = Activity.Write(buffer, endOfHeaderOffset, rpcDceEndianity);
            buffer.Write(endOfHeaderOffset, ServerBootTime, rpcDceEndianity);
            endOfHeaderOffset += sizeof(uint);
            buffer.Write(endOfHeaderOffset, InterfaceVersion, rpcDceEndianity);
            endOfHeaderOffset += sizeof(uint);
            buffer.Write(endOfHeaderOffset, SequenceNum, rpcDceEndianity);
            endOfHeaderOffset += sizeof(uint);
            buffer.Write(endOfHeaderOffset, (ushort)OpNum, rpcDceEndianity);
            endOfHeaderOffset += sizeof(ushort);
            buffer.Write(endOfHeaderOffset, InterfaceHint, rpcDceEndianity);
            endOfHeaderOffset += sizeof(ushort);
            buffer.Write(endOfHeaderOffset, ActivityHint, rpcDceEndianity);
            endOfHeaderOffset += sizeof(ushort);
            buffer.Write(endOfHeaderOffset, FragmentLength, rpcDceEndianity);
            endOfHeaderOffset += sizeof(ushort);
            buffer.Write(endOfHeaderOffset, FragmentNum, rpcDceEndianity);
            endOfHeaderOffset += sizeof(ushort);
            // These two are single bytes, so the header ends at byte 80.
            buffer.Write(endOfHeaderOffset, AuthProto);
            endOfHeaderOffset += sizeof(byte);
            buffer.Write(endOfHeaderOffset, SerialLow);
            endOfHeaderOffset += sizeof(byte);

            // Apply fragmented data.
            if (FragmentData != null && FragmentData.Any()) {
                foreach (byte b in FragmentData) {
                    buffer.Write(endOfHeaderOffset, b);
                    endOfHeaderOffset += 1;
                }
            }
        }

        // this.length = 80 if the Data Field is not set
        public override int Length {
            get {
                if(FragmentData != null)
                    return this.FragmentData.Length + 80;

                return 80;
            }
        }
    }
}
