// Stand-in for the packet library's base (not part of this project): a view of bytes inside a buffer.
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.IpV4;

namespace PcapDotNet.Packets
{
    /// <summary>
    /// A view of <see cref="Length"/> bytes of <see cref="Buffer"/> from <see cref="StartOffset"/>.
    /// Reads take offsets relative to the start of the view; only the array's own bounds limit them.
    /// </summary>
    public class Datagram
    {
        protected Datagram(byte[] buffer, int offset, int length)
        {
            Buffer = buffer;
            StartOffset = offset;
            Length = length;
        }

        public byte[] Buffer { get; private set; }

        public int StartOffset { get; private set; }

        public int Length { get; private set; }

        public byte this[int offset]
        {
            get { return ReadByte(offset); }
        }

        protected byte ReadByte(int offset)
        {
            return Buffer.ReadByte(StartOffset + offset);
        }

        protected byte[] ReadBytes(int offset, int count)
        {
            return Buffer.ReadBytes(StartOffset + offset, count);
        }

        protected ushort ReadUShort(int offset, Endianity endianity)
        {
            return Buffer.ReadUShort(StartOffset + offset, endianity);
        }

        protected uint ReadUInt(int offset, Endianity endianity)
        {
            return Buffer.ReadUInt(StartOffset + offset, endianity);
        }

        protected int ReadInt(int offset, Endianity endianity)
        {
            return (int)ReadUInt(offset, endianity);
        }

        protected MacAddress ReadMacAddress(int offset, Endianity endianity)
        {
            return new MacAddress(ByteArrayExtensions.ReadValue(Buffer, StartOffset + offset, 6, endianity));
        }

        protected IpV4Address ReadIpV4Address(int offset, Endianity endianity)
        {
            return new IpV4Address(Buffer.ReadUInt(StartOffset + offset, endianity));
        }
    }
}
