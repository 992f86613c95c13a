/*
 * Parses an endpoint mapper lookup request at fixed offsets in the caller's byte order, which is
 * also kept in Endianity. The fields are inquiry type, object referent ID and UUID, interface
 * referent ID, UUID and 16-bit major and minor versions, version option, a 20-byte handle and max
 * entries.
 */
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
        public EpmInterface Interface { get; private set; }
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
            int offset = 0;


            InquiryType = ReadUInt(offset, endianity);
            offset += 4;

            
            
            uint referentId = ReadUInt(offset, endianity);
            offset += 4;
            // Unlike EpmFloor, which fixes its UUID byte order, the UUIDs here use the caller's
            // endianity.
            RpcObjectUuid uuid = new RpcObjectUuid(ReadBytes(offset, 16), endianity);
            offset += 16;
            Object = new EpmObject(referentId, uuid);

            referentId = ReadUInt(offset, endianity);
            offset += 4;
            uuid = new RpcObjectUuid(ReadBytes(offset, 16), endianity);
            offset += 16;
            ushort major = ReadUShort(offset, endianity);
            offset += 2;
            ushort minor = ReadUShort(offset, endianity);
            offset += 2;
            Interface = new EpmInterface(referentId, uuid, major, minor);
            VersionOption = ReadUInt(offset, endianity);
            offset += 4;
            // By this point the offset is 4 + 4 + 16 + 4 + 16 + 2 + 2 + 4 = 52, so the handle
            // spans bytes 52 to 71 and MaxEntries sits at 72, 76 bytes in all.
            Handle = ReadBytes(offset, 20);
            offset += 20;
            MaxEntries = ReadUInt(offset, endianity);


        }

        #endregion
    }
}
