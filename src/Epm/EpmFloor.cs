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


        public int FloorLength { get; private set; }

        public UInt16 LhsLength { get; private set; }
        public EpmFloorProtocol Protocol { get; private set; }
        public PcapDotNet.Packets.Rpc.RpcObjectUuid Uuid { get; private set; }
        public UInt16 Version { get; private set; }
        public UInt16 RhsLength { get; private set; }
        public UInt16 VersionMinor { get; private set; }
        public UInt16 UdpPort { get; private set; }
        public IpV4.IpV4Address IpAddress { get; private set; }



        private void ParseBlocks(Endianity endianity)
        {
            int id = 0;
            LhsLength = ReadUShort(id, Endianity.Small);
            id += 2;
            Protocol =
                (EpmFloorProtocol) ReadBytes(id, 1).First();
            id += 1;

            switch (Protocol)
            {
                case EpmFloorProtocol.Uuid:
                    Uuid = new RpcObjectUuid(ReadBytes(id, 16), Endianity.Small);
                    id += 16;
                    Version = ReadUShort(id, Endianity.Small);
                    id += 2;
                    RhsLength = ReadUShort(id, Endianity.Small);
                    id += 2;
                    VersionMinor = ReadUShort(id, Endianity.Small);
                    id += 2;
                    break;
                case EpmFloorProtocol.Rpc:
                    RhsLength = ReadUShort(id, Endianity.Small);
                    id += 2;
                    VersionMinor = ReadUShort(id, Endianity.Small);
                    id += 2;
                    break;
                case EpmFloorProtocol.Udp:
                    RhsLength = ReadUShort(id, Endianity.Small);
                    id += 2;
                    UdpPort = ReadUShort(id, Endianity.Big);
                    id += 2;
                    break;
                case EpmFloorProtocol.Ip:
                    RhsLength = ReadUShort(id, Endianity.Small);
                    id += 2;
                    IpAddress = ReadIpV4Address(id, Endianity.Big);
                    id += 4;
                    break;
                default:
                    // Another protocol: its left-hand data and right-hand data are skipped.
                    id = 2 + LhsLength;
                    RhsLength = ReadUShort(id, Endianity.Small);
                    id += 2 + RhsLength;
                    break;
            }

            FloorLength = id;
        }
    }

    public enum EpmFloorProtocol
    {
        Uuid = 0x0D,
        Rpc = 0x0A,
        Udp = 0x08,
        Ip = 0x09
    }
}
