// Stand-in for the packet library's base (not part of this project): a 4-byte IPv4 address.
using System;
using System.Globalization;
using System.Linq;

namespace PcapDotNet.Packets.IpV4
{
    public struct IpV4Address : IEquatable<IpV4Address>
    {
        public const int SizeOf = 4;

        private readonly uint _value;

        /// <summary>
        /// Internal in this stub, where the library's constructor from a uint is public.
        /// </summary>
        internal IpV4Address(uint value)
        {
            _value = value;
        }

        /// <summary>Parses dotted decimal text, as in "127.0.0.1".</summary>
        public IpV4Address(string address)
        {
            string[] parts = address.Split('.');
            if (parts.Length != SizeOf)
                throw new ArgumentException("An IPv4 address has four bytes: " + address, "address");
            _value = parts.Aggregate(0U, (value, part) => (value << 8) | byte.Parse(part, NumberStyles.None, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Internal in this stub, where the library's ToValue is public.
        /// </summary>
        internal uint ToValue()
        {
            return _value;
        }

        public bool Equals(IpV4Address other)
        {
            return _value == other._value;
        }

        public override bool Equals(object obj)
        {
            return obj is IpV4Address && Equals((IpV4Address)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return string.Join(".", (_value >> 24) & 0xFF, (_value >> 16) & 0xFF, (_value >> 8) & 0xFF, _value & 0xFF);
        }
    }
}
