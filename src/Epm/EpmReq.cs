using System;
using PcapDotNet.Packets.Rpc;
namespace PcapDotNet.Packets.Epm
{
    /// <summary>
    /// Endpoint Mapper Request Datagram
    /// </summary>
    public class EpmReq : Datagram
    {
        public UInt32 InquiryType { get; private set; }
        public EpmObject Object { get; private set; }
        public EpmInterface
            Interface { get; private set; }
        public UInt32 VersionOption { get; private set; }
        public Byte[] Handle { get; private set; }
        public UInt32 MaxEntries { get; private set; }
        public EpmReq(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length)
        {
            Endianity = endianity;
            ParseBlocks(endianity);
        }
        public Endianity Endianity {get; private set; }
        #region Private Methods

        /// <summary>
        /// Parse the EpmReq blocks
        /// </summary>
        private void ParseBlocks(Endianity endianity)
        {
            int id = 0;


            InquiryType = ReadUInt(id, endianity);
            id += 4;

            
            
            uint referentId = ReadUInt(id, endianity);
            id += 4;
            RpcObjectUuid uuid = new RpcObjectUuid(ReadBytes(id, 16), endianity);
            id += 16;
            Object = new EpmObject(referentId, uuid);

            referentId = ReadUInt(id, endianity);
            id += 4;
            uuid = new RpcObjectUuid(ReadBytes(id, 16), endianity);
            id += 16;
            ushort major = ReadUShort(id, endianity);
            id += 2;
            ushort minor= ReadUShort(id, endianity);
            id += 2;
            Interface = new EpmInterface(referentId, uuid, major, minor);
            VersionOption = ReadUInt(id, endianity);
            id += 4;
            Handle = ReadBytes(id, 20);
            id += 20;
            MaxEntries = ReadUInt(id, endianity);


        }

        #endregion
    }
}
