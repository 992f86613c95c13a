/*
 * Walks an asset management data record down to its individual records. AssetManagementData skips
 * its 6-byte block header and hands the rest to AssetManagementInfo. That class reads a 16-bit
 * entry count and builds one AssetManagementBlock per entry from the bytes that remain, stepping
 * by each block's BlockLength plus 4. Each block reads its own header, picks the full,
 * hardware-only or firmware-only decoder by BlockType, and passes it the body that follows the
 * header.
 */
using System.Linq;
using System.Collections.Generic;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
    public class AssetManagementBlock : Datagram
    {
        public AssetManagementBlock(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        public IodBlockHeader BlockHeader { get; private set; }

        public IAmInfo AmInfo { get; private set; }

        private void ParseBlocks()
        {
            this.BlockHeader = new IodBlockHeader(this.Buffer, Offset.BlockHeader, IodBlockHeader.Size);

            // The body runs from byte 6 to byte BlockLength + 4, so it holds BlockLength - 2
            // bytes. A BlockLength of 254 yields a 252-byte body, which the hardware-only decoder
            // reads without its two-byte shift.
            int length = this.BlockHeader.BlockLength - 2;

            switch (this.BlockHeader.BlockType)
            {
                case (ushort)CmBlockType.AmFullInfo:
                    this.AmInfo = new AmFullInformation(this.ReadBytes(Offset.AmInfo, length), 0, length);
                    break;
                case (ushort)CmBlockType.AmHardwareOnly:
                    this.AmInfo = new AmHardwareOnlyInformation(this.ReadBytes(Offset.AmInfo, length), 0, length);
                    break;
                case (ushort)CmBlockType.AmFirmwareOnly:
                    this.AmInfo = new AmFirmwareOnlyInformation(this.ReadBytes(Offset.AmInfo, length), 0, length);
                    break;
                default:
                    // An unrecognised type leaves AmInfo null, while the caller still steps past
                    // the block using its header length.
                    this.AmInfo = null;
                    break;
            }
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int AmInfo = 6;
        }
    }

    public class AssetManagementData : Datagram
    {
        public AssetManagementData(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        public IodBlockHeader BlockHeader { get; private set; }

        public AssetManagementInfo AssetManagementInfo { get; private set; }

        private void ParseBlocks()
        {
            this.BlockHeader = new IodBlockHeader(this.Buffer, Offset.BlockHeader, IodBlockHeader.Size);
            /* Select from buffer start; first 6 bytes are Blockheader */
            byte[] newBuffer = this.ReadBytes(Offset.AssetManagementInfo, this.Buffer.Length - Offset.AssetManagementInfo);
            this.AssetManagementInfo = new AssetManagementInfo(newBuffer, 0, newBuffer.Length);
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int AssetManagementInfo = 6;
        }
    }

    public class AssetManagementInfo : Datagram
    {
        public AssetManagementInfo(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        public ushort NumberOfEntries { get; private set; }

        public List<AssetManagementBlock> AssetManagementBlocks { get; private set; }

        private void ParseBlocks()
        {
            this.AssetManagementBlocks = new List<AssetManagementBlock>();
            // AssetManagementData passes offset 0, so pos starts at 0 and the count comes from the
            // first two bytes.
            int pos = this.StartOffset;

            this.NumberOfEntries = this.ReadUShort(pos, Endianity.Big);
            pos += 2;
            for (int i = 0; i < this.NumberOfEntries; i++)
            {
                /*
                 * Select from buffer start for further processing to have clean start of offset.
                 */
                AssetManagementBlock block = new AssetManagementBlock(this.ReadBytes(pos, this.Length - pos), 0, this.Length - pos);
                this.AssetManagementBlocks.Add(block);
                // The next block starts BlockLength + 4 bytes further on; a BlockLength of 254
                // moves pos on by 258.
                pos += block.BlockHeader.BlockLength + 4;
            }
        }
    }
}
