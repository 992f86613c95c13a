// Stand-in for the packet library's host part (not part of this project): a captured or built frame.
using System;
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets
{
    /// <summary>A frame of the given data link; only Ethernet frames are read here.</summary>
    public sealed class Packet
    {
        public Packet(byte[] data, DateTime timestamp, DataLinkKind dataLink)
        {
            Buffer = data;
            Timestamp = timestamp;
        }

        public byte[] Buffer { get; private set; }

        public int Length
        {
            get { return Buffer.Length; }
        }

        public DateTime Timestamp { get; private set; }

        public EthernetDatagram Ethernet
        {
            get { return new EthernetDatagram(Buffer, 0, Buffer.Length); }
        }
    }

    /// <summary>Lays the layers one after the other in one buffer.</summary>
    public sealed class PacketBuilder
    {
        private readonly ILayer[] _layers;

        public PacketBuilder(params ILayer[] layers)
        {
            _layers = layers;
        }

        public Packet Build(DateTime timestamp)
        {
            int[] offsets = new int[_layers.Length + 1];
            for (int i = 0; i != _layers.Length; ++i)
                offsets[i + 1] = offsets[i] + _layers[i].Length;
            int length = offsets[_layers.Length];
            byte[] buffer = new byte[length];
            for (int i = 0; i != _layers.Length; ++i)
                _layers[i].Write(buffer, offsets[i], length - offsets[i + 1], Neighbour(i - 1), Neighbour(i + 1));
            for (int i = _layers.Length - 1; i >= 0; --i)
                _layers[i].Finalize(buffer, offsets[i], length - offsets[i + 1], Neighbour(i + 1));
            return new Packet(buffer, timestamp, DataLinkKind.Ethernet);
        }

        private ILayer Neighbour(int index)
        {
            return index >= 0 && index < _layers.Length ? _layers[index] : null;
        }
    }
}
