using System.Collections.Generic;
using System.Text;

namespace PcapDotNet.Packets.Tests
{
    /// <summary>Lays out big-endian test data by hand.</summary>
    internal sealed class Bytes
    {
        private readonly List<byte> _bytes = new List<byte>();

        public int Count
        {
            get { return _bytes.Count; }
        }

        public Bytes U8(params int[] values)
        {
            foreach (int value in values)
                _bytes.Add((byte)value);
            return this;
        }

        public Bytes U16(params int[] values)
        {
            foreach (int value in values)
                U8(value >> 8, value);
            return this;
        }

        public Bytes U32(params uint[] values)
        {
            foreach (uint value in values)
                U16((int)(value >> 16), (int)value);
            return this;
        }

        /// <summary>Little-endian words, as an RPC body in that byte order has them.</summary>
        public Bytes U32Le(params uint[] values)
        {
            foreach (uint value in values)
                U8((int)value, (int)(value >> 8), (int)(value >> 16), (int)(value >> 24));
            return this;
        }

        public Bytes U16Le(params int[] values)
        {
            foreach (int value in values)
                U8(value, value >> 8);
            return this;
        }

        public Bytes Raw(byte[] values)
        {
            _bytes.AddRange(values);
            return this;
        }

        /// <summary>ASCII text, padded with zeros to <paramref name="length"/> where one is given.</summary>
        public Bytes Text(string text, int length = 0)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            _bytes.AddRange(bytes);
            return Zeros(length - bytes.Length);
        }

        public Bytes Zeros(int count)
        {
            for (int i = 0; i < count; ++i)
                _bytes.Add(0);
            return this;
        }

        /// <summary>Zeros up to the next multiple of four from the start.</summary>
        public Bytes Align4()
        {
            return Zeros((4 - _bytes.Count % 4) % 4);
        }

        /// <summary>A block: type, length (the body plus the two version bytes), version, then the body.</summary>
        public Bytes Block(int type, Bytes body, int versionLow = 0, int versionHigh = 1)
        {
            return U16(type, body.Count + 2).U8(versionHigh, versionLow).Raw(body.ToArray());
        }

        public byte[] ToArray()
        {
            return _bytes.ToArray();
        }
    }
}
