/*
 * Parses one protocol tower floor: a little-endian LHS length, a protocol byte, and then fields
 * chosen by that byte. Uuid, Rpc, Udp and Ip floors are read at fixed positions, while any other
 * protocol is skipped using its stated LHS and RHS lengths. FloorLength records how many bytes
 * were consumed, so the caller can step to the next floor.
 */
using System;
using System.Linq;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.Epm
{
    public class EpmFloor : Datagram
    {
        public EpmFloor(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length)
        {
            ParseBlocks(endianity);
        }


        /// <summary>
        /// Bytes this floor occupies from its start: for example 2 + 1 + 16 + 2 + 2 + 2 = 25 for a
        /// Uuid floor, 7 for Rpc or Udp, and 9 for Ip.
        /// </summary>
        public int FloorLength { get; private set; }

        public UInt16 LhsLength { get; private set; }
        public EpmFloorProtocol Protocol { get; private set; }
        public RpcObjectUuid Uuid { get; private set; }
        public UInt16 Version { get; private set; }
        public UInt16 RhsLength { get; private set; }
        public UInt16 VersionMinor { get; private set; }
        public UInt16 UdpPort { get; private set; }
        public IpV4.IpV4Address IpAddress { get; private set; }



        private void ParseBlocks(Endianity endianity)
        {
            int offset = 0;
            LhsLength = ReadUShort(offset, Endianity.Small);
            offset += 2;
            Protocol = (EpmFloorProtocol) ReadBytes(offset, 1).First();
            offset += 1;

            // In the named cases LhsLength and RhsLength are stored, but the offset advances by
            // fixed sizes rather than by them.
            switch (Protocol)
            {
                case EpmFloorProtocol.Uuid:
                    Uuid = new RpcObjectUuid(ReadBytes(offset, 16), Endianity.Small);
                    offset += 16;
                    Version = ReadUShort(offset, Endianity.Small);
                    offset += 2;
                    RhsLength = ReadUShort(offset, Endianity.Small);
                    offset += 2;
                    VersionMinor = ReadUShort(offset, Endianity.Small);
                    offset += 2;
                    break;
                case EpmFloorProtocol.Rpc:
                    RhsLength = ReadUShort(offset, Endianity.Small);
                    offset += 2;
                    VersionMinor = ReadUShort(offset, Endianity.Small);
                    offset += 2;
                    break;
                case EpmFloorProtocol.Udp:
                    RhsLength = ReadUShort(offset, Endianity.Small);
                    offset += 2;
                    // The port and the address are read big-endian, unlike the little-endian
                    // length fields.
                    UdpPort = ReadUShort(offset, Endianity.Big);
                    offset += 2;
                    break;
                case EpmFloorProtocol.Ip:
                    RhsLength = ReadUShort(offset, Endianity.Small);
                    offset += 2;
                    IpAddress = ReadIpV4Address(offset, Endianity.Big);
                    offset += 4;
                    break;
                default:
                    // Another protocol: its left-hand data and right-hand data are skipped.
                    offset = 2 + LhsLength;
                    RhsLength = ReadUShort(offset, Endianity.Small);
                    offset += 2 + RhsLength;
                    break;
            }

            FloorLength = offset;
        }
    }

    /// <summary>
    /// The protocol byte values that ParseBlocks matches; any other byte still casts and takes the
    /// default branch.
    /// </summary>
    public enum EpmFloorProtocol
    {
        Uuid = 0x0D,
        Rpc = 0x0A,
        Udp = 0x08,
        Ip = 0x09
    }
}
