// Stand-in for the packet library's base (not part of this project): reads and writes of values in byte arrays.
using System;
using System.Text;
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.IpV4;

namespace PcapDotNet.Packets
{
    /// <summary>
    /// Reads and writes values at absolute offsets of a byte array. The ref forms advance the offset past what they wrote.
    /// </summary>
    public static class ByteArrayExtensions
    {
        public static byte ReadByte(this byte[] buffer, int offset)
        {
            return buffer[offset];
        }

        public static byte[] ReadBytes(this byte[] buffer, int offset, int count)
        {
            byte[] bytes = new byte[count];
            Array.Copy(buffer, offset, bytes, 0, count);
            return bytes;
        }

        public static ushort ReadUShort(this byte[] buffer, int offset, Endianity endianity)
        {
            return (ushort)ReadValue(buffer, offset, sizeof(ushort), endianity);
        }

        public static uint ReadUInt(this byte[] buffer, int offset, Endianity endianity)
        {
            return (uint)ReadValue(buffer, offset, sizeof(uint), endianity);
        }

        internal static ulong ReadValue(byte[] buffer, int offset, int count, Endianity endianity)
        {
            byte[] bytes = buffer.ReadBytes(offset, count);
            ulong value = 0;
            for (int i = 0; i != count; ++i)
                value = (value << 8) | bytes[endianity == Endianity.Big ? i : count - 1 - i];
            return value;
        }

        private static void WriteValue(byte[] buffer, int offset, ulong value, int count, Endianity endianity)
        {
            for (int i = 0; i != count; ++i)
                buffer[offset + (endianity == Endianity.Big ? count - 1 - i : i)] = (byte)(value >> (8 * i));
        }

        public static void Write(this byte[] buffer, int offset, byte value)
        {
            buffer[offset] = value;
        }

        public static void Write(this byte[] buffer, int offset, ushort value, Endianity endianity)
        {
            WriteValue(buffer, offset, value, sizeof(ushort), endianity);
        }

        public static void Write(this byte[] buffer, int offset, uint value, Endianity endianity)
        {
            WriteValue(buffer, offset, value, sizeof(uint), endianity);
        }

        public static void Write(this byte[] buffer, int offset, int value, Endianity endianity)
        {
            buffer.Write(offset, (uint)value, endianity);
        }

        public static void Write(this byte[] buffer, int offset, MacAddress value, Endianity endianity)
        {
            WriteValue(buffer, offset, value.ToValue(), MacAddress.SizeOf, endianity);
        }

        public static void Write(this byte[] buffer, int offset, IpV4Address value, Endianity endianity)
        {
            buffer.Write(offset, value.ToValue(), endianity);
        }

        public static void Write(this byte[] buffer, ref int offset, byte value)
        {
            buffer.Write(offset++, value);
        }

        public static void Write(this byte[] buffer, ref int offset, byte[] value)
        {
            Array.Copy(value, 0, buffer, offset, value.Length);
            offset += value.Length;
        }

        public static void Write(this byte[] buffer, ref int offset, ushort value, Endianity endianity)
        {
            buffer.Write(offset, value, endianity);
            offset += sizeof(ushort);
        }

        public static void Write(this byte[] buffer, ref int offset, uint value, Endianity endianity)
        {
            buffer.Write(offset, value, endianity);
            offset += sizeof(uint);
        }

        public static void Write(this byte[] buffer, ref int offset, MacAddress value, Endianity endianity)
        {
            buffer.Write(offset, value, endianity);
            offset += MacAddress.SizeOf;
        }

        public static void Write(this byte[] buffer, ref int offset, IpV4Address value, Endianity endianity)
        {
            buffer.Write(offset, value, endianity);
            offset += IpV4Address.SizeOf;
        }

        public static void Write(this byte[] buffer, ref int offset, string value, Encoding encoding)
        {
            buffer.Write(ref offset, encoding.GetBytes(value));
        }
    }
}
