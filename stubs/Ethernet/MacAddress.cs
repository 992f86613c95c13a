// Stand-in for the packet library's base (not part of this project): a 6-byte MAC address.
using System;
using System.Globalization;
using System.Linq;

namespace PcapDotNet.Packets.Ethernet
{
    public struct MacAddress : IEquatable<MacAddress>
    {
        public const int SizeOf = 6;

        private readonly ulong _value;

        /// <summary>
        /// Takes a plain ulong and keeps its low 48 bits, where the library's public constructor
        /// takes a UInt48.
        /// </summary>
        internal MacAddress(ulong value)
        {
            _value = value & 0xFFFFFFFFFFFF;
        }

        /// <summary>Parses six hexadecimal bytes separated by colons, as in "00:0e:cf:00:00:00".</summary>
        public MacAddress(string address)
        {
            string[] parts = address.Split(':');
            if (parts.Length != SizeOf)
                throw new ArgumentException("A MAC address has six bytes: " + address, "address");
            _value = parts.Aggregate(0UL, (value, part) => (value << 8) | byte.Parse(part, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Internal in this stub, where the library's ToValue is public and returns a UInt48.
        /// </summary>
        internal ulong ToValue()
        {
            return _value;
        }

        public bool Equals(MacAddress other)
        {
            return _value == other._value;
        }

        public override bool Equals(object obj)
        {
            return obj is MacAddress && Equals((MacAddress)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            ulong value = _value;
            return string.Join(":", Enumerable.Range(0, SizeOf).Select(i => ((byte)(value >> (8 * (SizeOf - 1 - i)))).ToString("x2", CultureInfo.InvariantCulture)));
        }
    }
}
