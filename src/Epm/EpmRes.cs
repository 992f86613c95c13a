/*
 * Parses an endpoint mapper lookup response: a 20-byte handle, four 32-bit counts and then
 * EpmEntry records, all in the caller's byte order, which is kept in Endianity. Three properties
 * search the parsed entries on every read, returning the first entry's object UUID, the first
 * floor's UUID and the port of the first UDP floor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PcapDotNet.Packets.Rpc;
namespace PcapDotNet.Packets.Epm
{
    /// <summary>
    /// Endpoint Mapper Response Datagram
    /// </summary>
    public class EpmRes : Datagram
    {
        public EpmRes(byte[] buffer, int offset, int length, Endianity endianity)
            : base(buffer, offset, length)
        {
            Endianity = endianity;
            ParseBlocks(endianity);
        }

        public Endianity Endianity {get; private set;}
        public Byte[] Handle { get; private set; }

        public UInt32 NumberOfEntries { get; private set; }

        public UInt32 MaxCount { get; private set; }
        public UInt32 Offset { get; private set; }
        public UInt32 ActualCount { get; private set; }

        public List<EpmEntry> Entries { get; private set; }
        public RpcObjectUuid ObjectUuid
        {
            get
            {
                // get the object uuid from the first entry
                var result = Entries.FirstOrDefault(p => p.Object != null);
                // Builds a new RpcObjectUuid from the entry's Uuid with this response's byte order
                // on every call; null when Entries is empty.
                return result != null ? new RpcObjectUuid(result.Object.Uuid, Endianity) : null;
            }
        }
        public RpcObjectUuid InterfaceUuid
        {
            get
            {
                // get the interface from the first floor of the first entry
                var result = Entries.FirstOrDefault(p => p.Floors.Any());
                // Takes the first floor of the first entry that has any floors and rebuilds its
                // UUID; null when no entry has floors.
                return result != null ? new RpcObjectUuid(result.Floors[0].Uuid.Uuid, Endianity) : null;
            }
        }

        public UInt16 TargetUdpPort
        {
            get
            {
                // get the UdpPort from the first udp floor of the first entry
                var result = Entries.FirstOrDefault(p => p.Floors.Any());
                if (result != null)
                {
                    // Only the first entry with floors is searched, and its first Udp floor gives
                    // the port. Zero is returned when there is none, which can't be told apart
                    // from a real port 0.
                    var udpResult = result.Floors.FirstOrDefault(p => p.Protocol == EpmFloorProtocol.Udp);
                    if (udpResult != null)
                    {
                        return udpResult.UdpPort;
                    }
                }
                return 0;

            }
        }

        #region Private Methods

        /// <summary>
        /// Parse the EpmRes blocks
        /// </summary>
        private void ParseBlocks(Endianity endianity)
        {
            Entries = new List<EpmEntry>();
            int offset = 0;
            Handle = ReadBytes(offset, 20);
            offset += 20;

            NumberOfEntries = ReadUInt(offset, endianity);
            offset += 4;

            MaxCount = ReadUInt(offset, endianity);
            offset += 4;

            Offset = ReadUInt(offset, endianity);
            offset += 4;

            ActualCount = ReadUInt(offset, endianity);
            offset += 4;

            // each entry takes at least the object uuid, tower pointer, annotation offset and length,
            // the two tower lengths and the floor count, so the remaining bytes bound the entry count
            const int minimumEntryLength = 16 + 4 + 4 + 4 + 4 + 4 + 2;
            // With Length 100 the offset here is 36, and (100 - 36) / 38 = 1, so at most one entry
            // is built however large NumberOfEntries is; Math.Max keeps a too-short datagram at
            // zero.
            long maxEntries = Math.Max(0, Length - offset) / minimumEntryLength;

            for (int i = 0; i < NumberOfEntries && i < maxEntries; i++)
            {
                EpmEntry entry = new EpmEntry(Buffer, offset + StartOffset, Length - offset, endianity);
                Entries.Add(entry);
            }
        }
        #endregion
    }
}
