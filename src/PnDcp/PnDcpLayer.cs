using System;
using System.Linq;

namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// PN-DCP layer
    /// </summary>
    public sealed class PnDcpLayer : Layer
    {
        public PnDcpLayer()
        {
            // Defaults make a new layer an Identify request unless changed.
            ServiceId = DcpServiceId.Identify;
            ServiceType = DcpServiceType.Request;
        }

        /// <summary>
        /// ServiceId
        /// </summary>
        public DcpServiceId ServiceId { get; set; }

        /// <summary>
        /// ServiceType
        /// </summary>
        public DcpServiceType ServiceType { get; set; }

        /// <summary>
        /// Xid
        /// </summary>
        public uint Xid { get; set; }

        /// <summary>
        /// ResponseDelay
        /// </summary>
        public ushort ResponseDelay { get; set; }

        /// <summary>
        /// DcpDataLength in Bytes
        /// </summary>
        public ushort DcpDataLength { get; set; }

        /// <summary>
        /// DCP Block All following a Option and Suboption
        /// </summary>
        public PnDcpBlockAll DcpBlockAll { get; set; }

        /// <summary>
        /// DCP Block Specific following a Option and Suboption
        /// </summary>
        public PnDcpBlockSpecific DcpBlockSpecific { get; set; }

        /// <summary>
        /// DCP Block Signal following a Option and Suboption
        /// </summary>
        public PnDcpBlockSignal DcpBlockSignal { get; set; }

        /// <summary>
        /// DCP Block NmeDomain following a Option and Suboption
        /// </summary>
        public PnDcpBlockNmeDomain DcpBlockNmeDomain { get; set; }

        /// <summary>
        /// DCP Block ResetFactorySettings following a Option and Suboption
        /// </summary>
        public PnDcpBlockResetFactorySettings DcpBlockResetFactorySettings { get; set; }

        /// <summary>
        /// DCP Block IpParameter following a Option and Suboption
        /// </summary>
        public PnDcpBlockIpParameter DcpBlockIpParameter { get; set; }

        /// <summary>
        /// DCP Block NameOfStation following a Option and Suboption
        /// </summary>
        public PnDcpBlockNameOfStation DcpBlockNameOfStation { get; set; }

        /// <summary>
        /// DCP Block EndTransaction following a Option and Suboption
        /// </summary>
        public PnDcpBlockEndTransaction DcpBlockEndTransaction { get; set; }

        /// <summary>
        /// DCP Block ClientID following a Option and Suboption
        /// </summary>
        public PnDcpBlockDhcpClientId DcpBlockDhcpClientId { get; set; }

        /// <summary>
        /// The length of this layer in bytes.
        /// </summary>
        public override int Length
        {
            get
            {
                // The 10-byte fixed header plus DcpDataLength. The caller must set DcpDataLength
                // to the exact byte count of the blocks written, or the buffer is sized wrong.
                return DcpDataLength + 10;
            }
        }

        /// <summary>
        /// Writes the PN-DCP layer to the given buffer.
        /// </summary>
        /// <param name="buffer">Where to write the layer to.</param>
        /// <param name="startOffset">The offset inside the buffer to start writing from.</param>
        /// <param name="payloadLength">The length of payload in bytes.</param>
        /// <param name="previousLayer">The layer before this layer.</param>
        /// <param name="nextLayer">The layer after this layer.</param>
        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            // base header
            int offset = startOffset;
            buffer.Write(offset, (byte)ServiceId);
            offset += sizeof(byte);

            buffer.Write(offset, (byte)ServiceType);
            offset += sizeof(byte);

            buffer.Write(offset, Xid, Endianity.Big);
            offset += sizeof(uint);

            buffer.Write(offset, ResponseDelay, Endianity.Big);
            offset += sizeof(ushort);

            buffer.Write(offset, DcpDataLength, Endianity.Big);
            offset += sizeof(ushort);

            // Blocks are written in this fixed order, each only if its property is non-null, with
            // each writer returning the offset after what it wrote.
            offset = WriteDcpBlockAll(buffer, offset);
            offset = WriteDcpBlockSpecific(buffer, offset);
            offset = WriteDcpBlockSignal(buffer, offset);
            offset = WriteDcpBlockResetFactorySettings(buffer, offset);
            offset = WriteDcpBlockIpParameter(buffer, offset);
            offset = WriteDcpBlockNameOfStation(buffer, offset);
            offset = WriteDcpBlockEndTransaction(buffer, offset);
            offset = WriteDcpBlockDhcpClientId(buffer, offset);
            offset = WriteDcpBlockNmeDomain(buffer, offset);
        }

        /// <summary>
        /// Writes a DcpBlockAll to buffer.
        /// </summary>
        private int WriteDcpBlockAll(byte[] buffer, int startOffset)
        {
            int offset = startOffset;

            if (DcpBlockAll != null)
            {
                buffer.Write(offset, (byte)DcpBlockAll.Option);
                offset += sizeof(byte);

                buffer.Write(offset, (byte)DcpBlockAll.Suboption);
                offset += sizeof(byte);

                buffer.Write(offset, DcpBlockAll.DcpBlockLength, Endianity.Big);
                offset += sizeof(ushort);
            }
            return offset;
        }

        /// <summary>
        /// Writes a DcpBlockSpecific to buffer.
        /// </summary>
        private int WriteDcpBlockSpecific(byte[] buffer, int startOffset)
        {
            int offset = startOffset;

            if (DcpBlockSpecific != null)
            {
                // Only option and suboption are written here: no length field and no padding.
                buffer.Write(offset, DcpBlockSpecific.Option);
                offset += sizeof(byte);

                buffer.Write(offset, DcpBlockSpecific.Suboption);
                offset += sizeof(byte);
            }
            return offset;
        }

        /// <summary>
        /// Writes a DcpBlockSignal to buffer.
        /// </summary>
        private int WriteDcpBlockSignal(byte[] buffer, int startOffset)
        {
            int offset = startOffset;

            if (DcpBlockSignal != null)
            {
                buffer.Write(offset, (byte)DcpBlockSignal.Option);
                offset += sizeof(byte);

                buffer.Write(offset, (byte)DcpBlockSignal.Suboption);
                offset += sizeof(byte);

                buffer.Write(offset, DcpBlockSignal.DcpBlockLength, Endianity.Big);
                offset += sizeof(ushort);

                buffer.Write(offset, DcpBlockSignal.BlockQualifier, Endianity.Big);
                offset += sizeof(ushort);

                // Data must be non-null; no pad byte follows, so odd-length data leaves later
                // blocks unaligned.
                foreach (var dataByte in DcpBlockSignal.Data)
                {
                    buffer.Write(offset, dataByte);
                    offset += sizeof(byte);
                }
            }
            return offset;
        }

        /// <summary>
        /// Writes a DcpBlockResetFactorySettings to buffer.
        /// </summary>
        private int WriteDcpBlockResetFactorySettings(byte[] buffer, int startOffset)
        {
            int offset = startOffset;

            if (DcpBlockResetFactorySettings != null)
            {
                buffer.Write(offset, (byte)DcpBlockResetFactorySettings.Option);
                offset += sizeof(byte);

                buffer.Write(offset, (byte)DcpBlockResetFactorySettings.Suboption);
                offset += sizeof(byte);

                buffer.Write(offset, DcpBlockResetFactorySettings.DcpBlockLength, Endianity.Big);
                offset += sizeof(ushort);

                buffer.Write(offset, DcpBlockResetFactorySettings.Data, Endianity.Big);
                offset += sizeof(ushort);
            }
            return offset;
        }

        /// <summary>
        /// Writes a DcpBlockIpParameter to buffer.
        /// </summary>
        private int WriteDcpBlockIpParameter(byte[] buffer, int startOffset)
        {
            int offset = startOffset;
            
            if (DcpBlockIpParameter != null)
            {
                buffer.Write(offset, (byte)DcpBlockIpParameter.Option);
                offset += sizeof(byte);

                buffer.Write(offset, (byte)DcpBlockIpParameter.Suboption);
                offset += sizeof(byte);

                buffer.Write(offset, DcpBlockIpParameter.DcpBlockLength, Endianity.Big);
                offset += sizeof(ushort);

                // When SendBlockQualifier is false the qualifier is omitted, and DcpBlockLength
                // must be set to match.
                if (DcpBlockIpParameter.SendBlockQualifier)
                {
                    buffer.Write(offset, DcpBlockIpParameter.BlockQualifier, Endianity.Big);
                    offset += sizeof(ushort);
                }

                // Address, mask and gateway are each written as four big-endian bytes.
                buffer.Write(offset, DcpBlockIpParameter.IpAddress, Endianity.Big);
                offset += sizeof(uint);

                buffer.Write(offset, DcpBlockIpParameter.SubnetMask, Endianity.Big);
                offset += sizeof(uint);

                buffer.Write(offset, DcpBlockIpParameter.StandardGateway, Endianity.Big);
                offset += sizeof(uint);
            }
            return offset;
        }

        /// <summary>
        /// Writes a DcpBlockNameOfStation to buffer.
        /// </summary>
        private int WriteDcpBlockNameOfStation(byte[] buffer, int startOffset)
        {
            int offset = startOffset;

            if (DcpBlockNameOfStation != null)
            {
                buffer.Write(offset, (byte)DcpBlockNameOfStation.Option);
                offset += sizeof(byte);

                buffer.Write(offset, (byte)DcpBlockNameOfStation.Suboption);
                offset += sizeof(byte);

                buffer.Write(offset, DcpBlockNameOfStation.DcpBlockLength, Endianity.Big);
                offset += sizeof(ushort);

                if (DcpBlockNameOfStation.SendBlockQualifier)
                {
                    buffer.Write(offset, DcpBlockNameOfStation.BlockQualifier, Endianity.Big);
                    offset += sizeof(ushort);
                }

                // write all nameOfStation bytes
                foreach (byte b in DcpBlockNameOfStation.NameOfStationBytes)
                {
                    buffer.Write(offset, b);
                    offset += sizeof(byte);
                }

                // handle paddings (just one byte per specification)
                if (DcpBlockNameOfStation.NameOfStationBytes.Length % 2 != 0)
                {
                    buffer.Write(offset, (byte)0);
                    offset += sizeof(byte);
                }
            }
            return offset;
        }

        /// <summary>
        /// Writes a DcpBlockEndTransaction to buffer.
        /// </summary>
        private int WriteDcpBlockEndTransaction(byte[] buffer, int startOffset)
        {
            int offset = startOffset;

            if (DcpBlockEndTransaction != null)
            {
                buffer.Write(offset, (byte)DcpBlockEndTransaction.Option);
                offset += sizeof(byte);

                buffer.Write(offset, (byte)DcpBlockEndTransaction.Suboption);
                offset += sizeof(byte);

                buffer.Write(offset, DcpBlockEndTransaction.DcpBlockLength, Endianity.Big);
                offset += sizeof(ushort);

                buffer.Write(offset, DcpBlockEndTransaction.BlockQualifier, Endianity.Big);
                offset += sizeof(ushort);
            }
            return offset;
        }

        /// <summary>
        /// Writes a DcpBlockDhcpClientId to buffer.
        /// </summary>
        private int WriteDcpBlockDhcpClientId(byte[] buffer, int startOffset)
        {
            int offset = startOffset;

            if (DcpBlockDhcpClientId != null)
            {
                buffer.Write(offset, (byte)DcpBlockDhcpClientId.Option);
                offset += sizeof(byte);

                buffer.Write(offset, (byte)DcpBlockDhcpClientId.Suboption);
                offset += sizeof(byte);

                buffer.Write(offset, DcpBlockDhcpClientId.DcpBlockLength, Endianity.Big);
                offset += sizeof(ushort);

                buffer.Write(offset, DcpBlockDhcpClientId.BlockQualifier, Endianity.Big);
                offset += sizeof(ushort);

                foreach (byte b in DcpBlockDhcpClientId.ClientIdBytes)
                {
                    buffer.Write(offset, b);
                    offset += sizeof(byte);
                }
            }
            return offset;
        }

        /// <summary>
        /// Writes a DcpBlockNmeDomain to buffer.
        /// </summary>
        private int WriteDcpBlockNmeDomain(byte[] buffer, int startOffset)
        {
            int offset = startOffset;

            if (DcpBlockNmeDomain != null)
            {
                buffer.Write(offset, (byte)DcpBlockNmeDomain.Option);
                offset += sizeof(byte);

                buffer.Write(offset, (byte)DcpBlockNmeDomain.Suboption);
                offset += sizeof(byte);

                buffer.Write(offset, DcpBlockNmeDomain.DcpBlockLength, Endianity.Big);
                offset += sizeof(ushort);

                buffer.Write(offset, DcpBlockNmeDomain.BlockQualifier, Endianity.Big);
                offset += sizeof(ushort);

                foreach (byte b in DcpBlockNmeDomain.DomainUuidBytes)
                {
                    buffer.Write(offset, b);
                    offset += sizeof(byte);
                }

                foreach (byte b in DcpBlockNmeDomain.DomainNameBytes)
                {
                    buffer.Write(offset, b);
                    offset += sizeof(byte);
                }

                // Padding depends only on the name length, so the UUID bytes are expected to be of
                // even length.
                if (DcpBlockNmeDomain.DomainNameBytes.Length % 2 != 0)
                {
                    buffer.Write(offset, (byte)0);
                    offset += sizeof(byte);
                }
            }
            return offset;
        }

        /// <summary>
        /// Calculates tailing padding with zeros to reach 4-Byte Alignment
        /// </summary>
        private int GetPadding(int offset)
        {
            // Bytes needed to reach the next multiple of 4; for example, offset 10 gives 2 and
            // offset 12 gives 0.
            return (4 - offset % 4) % 4;
        }


        /// <summary>
        /// Finalizes the layer data in the buffer. Nothing needs to be done for PN-DCP.
        /// </summary>
        /// <param name="buffer">The buffer containing the packet.</param>
        /// <param name="offset">The offset of the layer in the buffer.</param>
        /// <param name="payloadLength">The length of the payload in bytes.</param>
        /// <param name="nextLayer">The layer that is after this layer.</param>
        public override void Finalize(byte[] buffer, int offset, int payloadLength, ILayer nextLayer)
        {
        }

        /// <summary>
        /// PN-DCP is carried directly in Ethernet frames.
        /// </summary>
        public override DataLinkKind? DataLink
        {
            get
            {
                return DataLinkKind.Ethernet;
            }
        }

        
        /// <summary>
        /// Determines whether the specified PN-DCP layers are identical (every field of one equals the corresponding field of the other)
        /// </summary>
        /// <param name="other">
        /// The layer to compare to.
        /// </param>
        public bool Equals(PnDcpLayer other)
        {
            // Equality is always false, even for the same instance.
            return false;
        }

        /// <summary>
        /// Determines whether the specified PN-DCP layers are identical (every field of one equals the corresponding field of the other)
        /// </summary>
        /// <param name="other">
        /// The layer to compare to.
        /// </param>
        public override bool Equals(Layer other)
        {
            return false;
        }

        /// <summary>
        /// GetHashCode 
        /// </summary>
        public override int GetHashCode()
        {
            // A constant hash is consistent with Equals always returning false.
            return 0;
        }

        public override string ToString()
        {
            return "Not Implemented";
        }
    }
}
