// Stand-in for the packet library's host part (not part of this project): the 8-byte UDP header.
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.Transport
{
    public sealed class UdpLayer : Layer
    {
        public const int HeaderLength = 8;

        public ushort SourcePort { get; set; }

        public ushort DestinationPort { get; set; }

        public override int Length
        {
            get { return HeaderLength; }
        }

        /// <summary>Writes the ports and the length; the checksum is left 0 (none, as IPv4 allows).</summary>
        public override void Write(byte[] buffer, int offset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            buffer.Write(ref offset, SourcePort, Endianity.Big);
            buffer.Write(ref offset, DestinationPort, Endianity.Big);
            buffer.Write(ref offset, (ushort)(HeaderLength + payloadLength), Endianity.Big);
            buffer.Write(offset, (ushort)0, Endianity.Big);
        }
    }

    public sealed class UdpDatagram : Datagram
    {
        internal UdpDatagram(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        public ushort SourcePort
        {
            get { return ReadUShort(0, Endianity.Big); }
        }

        public ushort DestinationPort
        {
            get { return ReadUShort(2, Endianity.Big); }
        }

        public ushort TotalLength
        {
            get { return ReadUShort(4, Endianity.Big); }
        }

        /// <summary>The payload as DCE/RPC when either port is the PROFINET CM port, else null.</summary>
        public RpcDatagram Rpc
        {
            get
            {
                bool profinetCm = SourcePort == (ushort)UdpPorts.ProfinetCm || DestinationPort == (ushort)UdpPorts.ProfinetCm;
                return profinetCm ? new RpcDatagram(Buffer, StartOffset + UdpLayer.HeaderLength, TotalLength - UdpLayer.HeaderLength) : null;
            }
        }
    }
}
