// Stand-in for the packet library's host part (not part of this project): a 20-byte IPv4 header without options, carrying UDP.
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.Transport;

namespace PcapDotNet.Packets.IpV4
{
    public sealed class IpV4Layer : Layer, IEthernetNextLayer
    {
        public const int HeaderLength = 20;

        public const byte UdpProtocol = 17;

        public IpV4Layer()
        {
            Ttl = 64;
        }

        public IpV4Address Source { get; set; }

        public IpV4Address Destination { get; set; }

        public byte Ttl { get; set; }

        public override int Length
        {
            get { return HeaderLength; }
        }

        public EthernetType PreviousLayerEtherType
        {
            get { return EthernetType.IpV4; }
        }

        public MacAddress? PreviousLayerDefaultDestination
        {
            get { return null; }
        }

        public override void Write(byte[] buffer, int offset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            int start = offset;
            buffer.Write(ref offset, (byte)0x45);
            buffer.Write(ref offset, (byte)0);
            buffer.Write(ref offset, (ushort)(HeaderLength + payloadLength), Endianity.Big);
            // This stub writes identification, flags and fragment offset as zero, adds no options,
            // and writes protocol 17 whatever nextLayer is. Pcap.Net's IpV4Layer takes these
            // values from its properties, and when Protocol is not set it takes the protocol from
            // the next layer.
            buffer.Write(ref offset, 0U, Endianity.Big);
            buffer.Write(ref offset, Ttl);
            buffer.Write(ref offset, UdpProtocol);
            buffer.Write(ref offset, (ushort)0, Endianity.Big);
            buffer.Write(ref offset, Source, Endianity.Big);
            buffer.Write(ref offset, Destination, Endianity.Big);
            buffer.Write(start + 10, Checksum(buffer, start), Endianity.Big);
        }

        /// <summary>The ones' complement of the ones' complement sum of the header's 16-bit words.</summary>
        internal static ushort Checksum(byte[] buffer, int start)
        {
            uint sum = 0;
            for (int i = 0; i != HeaderLength; i += 2)
                sum += buffer.ReadUShort(start + i, Endianity.Big);
            while (sum > 0xFFFF)
                sum = (sum & 0xFFFF) + (sum >> 16);
            return (ushort)~sum;
        }
    }

    public sealed class IpV4Datagram : Datagram
    {
        internal IpV4Datagram(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        public ushort TotalLength
        {
            get { return ReadUShort(2, Endianity.Big); }
        }

        public byte Protocol
        {
            get { return ReadByte(9); }
        }

        public IpV4Address Source
        {
            get { return ReadIpV4Address(12, Endianity.Big); }
        }

        public IpV4Address Destination
        {
            get { return ReadIpV4Address(16, Endianity.Big); }
        }

        /// <summary>The payload as UDP, or null for another protocol.</summary>
        public UdpDatagram Udp
        {
            get { return Protocol == IpV4Layer.UdpProtocol ? new UdpDatagram(Buffer, StartOffset + IpV4Layer.HeaderLength, TotalLength - IpV4Layer.HeaderLength) : null; }
        }
    }
}
