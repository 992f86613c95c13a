// Stand-in for the packet library's host part (not part of this project): the 14-byte Ethernet II header.
using PcapDotNet.Packets.IpV4;
using PcapDotNet.Packets.Lldp;
using PcapDotNet.Packets.Pn;

namespace PcapDotNet.Packets.Ethernet
{
    public sealed class EthernetLayer : Layer
    {
        public const int HeaderLength = 14;

        public MacAddress Source { get; set; }

        public MacAddress Destination { get; set; }

        /// <summary>With <see cref="EthernetType.None"/> the next layer's own EtherType is written.</summary>
        public EthernetType EtherType { get; set; }

        public override int Length
        {
            get { return HeaderLength; }
        }

        public override void Write(byte[] buffer, int offset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            EthernetType etherType = EtherType;
            IEthernetNextLayer next = nextLayer as IEthernetNextLayer;
            if (etherType == EthernetType.None && next != null)
                etherType = next.PreviousLayerEtherType;
            buffer.Write(ref offset, Destination, Endianity.Big);
            buffer.Write(ref offset, Source, Endianity.Big);
            buffer.Write(offset, (ushort)etherType, Endianity.Big);
        }
    }

    public sealed class EthernetDatagram : Datagram
    {
        internal EthernetDatagram(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        public MacAddress Destination
        {
            get { return ReadMacAddress(0, Endianity.Big); }
        }

        public MacAddress Source
        {
            get { return ReadMacAddress(MacAddress.SizeOf, Endianity.Big); }
        }

        public EthernetType EtherType
        {
            get { return (EthernetType)ReadUShort(2 * MacAddress.SizeOf, Endianity.Big); }
        }

        /// <summary>The payload as LLDP, or null for another EtherType.</summary>
        public LldpDatagram Lldp
        {
            get { return EtherType == EthernetType.Lldp ? new LldpDatagram(Buffer, PayloadOffset, PayloadLength) : null; }
        }

        /// <summary>The payload as a PROFINET real-time frame, or null for another EtherType.</summary>
        public PnDatagram Pn
        {
            get { return EtherType == EthernetType.Profinet ? new PnDatagram(Buffer, PayloadOffset, PayloadLength) : null; }
        }

        /// <summary>The payload as IPv4, or null for another EtherType.</summary>
        public IpV4Datagram IpV4
        {
            get { return EtherType == EthernetType.IpV4 ? new IpV4Datagram(Buffer, PayloadOffset, PayloadLength) : null; }
        }

        private int PayloadOffset
        {
            get { return StartOffset + EthernetLayer.HeaderLength; }
        }

        private int PayloadLength
        {
            get { return Length - EthernetLayer.HeaderLength; }
        }
    }
}
