/*
 * Parses a port data block. Slot, subslot and the own port ID are read on access at fixed offsets.
 * ParseData walks the variable part at construction: the peers, then MAU type, the two boundaries,
 * port and link state, and media type. The own port ID and each peer have variable lengths, so
 * every later field is found through a running offset. GetPadding aligns that offset to four bytes
 * at fixed points. ParseData starts from the LengthOwnPortID and NumberOfPeers getters, so the
 * fixed offsets and this walk must stay in step.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Text;

namespace PcapDotNet.Packets.PnioCm
{
    public class PdPortDataRealStructure : Datagram
    {
        private IodBlockHeader blockHeader;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdPortDataRealStructure"/> class.
        /// </summary>
        /// <param name="buffer">The buffer the datagram will read from.</param>
        /// <param name="offset">The offset in the buffer the datagram will start reading from.</param>
        /// <param name="length">The length in bytes the datagram can read from the buffer.</param>
        public PdPortDataRealStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseData();
        }
 
        /// <summary>
        /// IODBlock Header 
        /// </summary>
        public IodBlockHeader BlockHeader
        {
            get
            {
                if (this.blockHeader == null)
                {
                    this.blockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
                }

                return this.blockHeader;
            }
        } 
        
        /// <summary>
        /// Slot Number 
        /// </summary>
        public int SlotNumber { get { return this.ReadUShort(Offset.SlotNumber, Endianity.Big); } }

        /// <summary>
        /// Subslot Number 
        /// </summary>
        public int SubslotNumber { get { return this.ReadUShort(Offset.SubslotNumber, Endianity.Big); } }

        /// <summary>
        /// LengthOwnPortID
        /// </summary>
        public int LengthOwnPortID { get { return this.ReadBytes(Offset.LengthOwnPortID, sizeof(byte)).First(); } }

        /// <summary>
        /// OwnPortID 
        /// </summary>
        public string OwnPortID 
        {
            get
            {
                byte[] bytes = this.ReadBytes(Offset.OwnPortID, this.LengthOwnPortID);
                return Encoding.UTF8.GetString(bytes);
            }
        }

        /// <summary>
        /// NumberOfPeers 
        /// </summary>
        public int NumberOfPeers { get { return this.ReadBytes(Offset.OwnPortID + this.LengthOwnPortID, sizeof(byte)).First(); } }

        /// <summary>
        /// Pd Port Peers 
        /// </summary>
        public List<PdPortPeer> PdPortPeers { get; private set; }

        /// <summary>
        /// MauType 
        /// </summary>
        public MauTypeEnum MauType { get; private set; }

        /// <summary>
        /// DomainBoundary
        /// </summary>
        public uint DomainBoundary { get; private set; }

        /// <summary>
        /// MulticastBoundary
        /// </summary>
        public uint MulticastBoundary { get; private set; }

        /// <summary>
        /// Status
        /// </summary>
        public LinkStateEnum LinkState { get; private set; }

        public PortStateEnum PortState { get; private set; }

        /// <summary>
        /// MediaType
        /// </summary>
        public MediaTypeEnum MediaType { get; private set; }

        private void ParseData()
        {
            this.PdPortPeers = new List<PdPortPeer>();
            // The peer count byte comes right after the own port ID.
            int numberOfPeers = this.NumberOfPeers;
            // The first peer starts after the count byte and is then aligned. Example: with
            // LengthOwnPortID 8, the ID fills 13-20 and the count sits at 21, so the offset is 22,
            // padded to 24.
            int offsetData = Offset.OwnPortID + this.LengthOwnPortID + 1;
            
            //add padding
            offsetData = offsetData + GetPadding(offsetData);

            // Each peer holds a length byte, the port ID, a length byte, the chassis ID, padding,
            // a four-byte line delay, a six-byte MAC, then padding.
            for (int i = 0; i < numberOfPeers; i++)
            {
                PdPortPeer peer = new PdPortPeer();

                peer.LengthPeerPortId = this.ReadBytes(offsetData, sizeof(byte)).First();
                offsetData++;

                peer.PeerPortId = Encoding.UTF8.GetString(this.ReadBytes(offsetData, peer.LengthPeerPortId));
                peer.PeerPortId = peer.PeerPortId ?? string.Empty; 
                offsetData = offsetData + peer.LengthPeerPortId;

                peer.LengthPeerChassisId = this.ReadBytes(offsetData, sizeof(byte)).First();
                offsetData++;

                peer.PeerChassisId = Encoding.UTF8.GetString(this.ReadBytes(offsetData, peer.LengthPeerChassisId));
                offsetData = offsetData + peer.LengthPeerChassisId;

                //add padding
                offsetData = offsetData + GetPadding(offsetData);

                // Masking with 0x0FFFFFFF keeps the low 28 bits. Example: 0x10000064 gives 0x64.
                peer.LineDelay = this.ReadUInt(offsetData, Endianity.Big) & 0x0FFFFFFF;
                offsetData = offsetData + sizeof(uint);

                peer.PeerMacAddress = this.ReadMacAddress(offsetData, Endianity.Big);
                // The line delay ends on a four-byte boundary, so after the six-byte MAC the
                // offset is two past a boundary. The padding that follows then adds 2.
                offsetData = offsetData + sizeof(uint) + sizeof(ushort);

                //add padding
                offsetData = offsetData + GetPadding(offsetData);

                this.PdPortPeers.Add(peer);
            }

            // With no peers, MauType comes right after the padded count byte.
            this.MauType = (MauTypeEnum)this.ReadUShort(offsetData, Endianity.Big);
            offsetData = offsetData + sizeof(ushort);

            // After the two-byte MAU type, padding adds 2 so that the boundaries start aligned.
            offsetData = offsetData + GetPadding(offsetData);
            this.DomainBoundary = this.ReadUInt(offsetData, Endianity.Big);
            offsetData = offsetData + sizeof(uint);

            this.MulticastBoundary = this.ReadUInt(offsetData, Endianity.Big);
            offsetData = offsetData + sizeof(uint);

            // PortState is the earlier byte and LinkState the one after it.
            this.PortState = (PortStateEnum)(this.ReadBytes(offsetData, sizeof(byte)).First()); 
            offsetData = offsetData + sizeof(byte);
            // offsetData is not advanced past LinkState. Padding from X+1, where X is the aligned
            // PortState offset, still lands on X+4, the same place as padding from X+2.
            this.LinkState = (LinkStateEnum)(this.ReadBytes(offsetData, sizeof(byte)).First());

            //add padding
            offsetData = offsetData + GetPadding(offsetData);

            this.MediaType = (MediaTypeEnum)this.ReadUInt(offsetData, Endianity.Big);
        }

        private int GetPadding(int offset)
        {
            // Returns 0-3 bytes up to the next multiple of four. Example: 22 gives 2, and 24 gives
            // 0.
            return (4 - (offset % 4)) % 4; 
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            /// <summary>
            /// Slot sits at 8, after the six-byte header and two unexposed bytes. Subslot follows
            /// at 10, the ID length byte at 12, and the ID at 13.
            /// </summary>
            public const int SlotNumber = 0 + 8;
            public const int SubslotNumber = SlotNumber + sizeof(ushort);
            public const int LengthOwnPortID = SubslotNumber + sizeof(ushort);
            public const int OwnPortID = LengthOwnPortID + sizeof(byte);
        }
    }
}
