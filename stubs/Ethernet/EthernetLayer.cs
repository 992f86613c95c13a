// Stand-in for the packet library's host part (not part of this project): the 14-byte Ethernet II header.
using PcapDotNet.Packets.Lldp;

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

        public override DataLinkKind? DataLink
        {
            get { return DataLinkKind.Ethernet; }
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
            get { return EtherType == EthernetType.Lldp ? new LldpDatagram(Buffer, StartOffset + EthernetLayer.HeaderLength, Length - EthernetLayer.HeaderLength) : null; }
        }
    }
}
