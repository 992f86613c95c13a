/*
 * Parses an interface data block sequentially at construction. It reads a length-prefixed chassis
 * name, then a MAC address and three IPv4 addresses, moving a running offset forward at each step.
 * GetPadding aligns that offset to a four-byte boundary before the MAC and before the addresses.
 * The offset is relative to the start of the block, so alignment is measured from the block header
 * and not from the enclosing buffer.
 */
using PcapDotNet.Packets.IpV4;
using PcapDotNet.Packets.Ethernet;
using System.Linq;
using System.Text;

namespace PcapDotNet.Packets.PnioCm
{
    public class PdInterfaceDataRealStructure : Datagram
    {
        private IodBlockHeader blockHeader;

        public PdInterfaceDataRealStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseData();
        }

        #region properties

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

        public int LengthOwnChassisId { get; private set; }

        public string OwnChassisId { get; private set; }

        public MacAddress MacAddress { get; private set; }

        public IpV4Address IpAddress { get; private set; }

        public IpV4Address SubnetMask { get; private set; }

        public IpV4Address StandardGateway { get; private set; }

#endregion

        private void ParseData()
        {
            int offsetData = Offset.Data; 
            // The length byte comes right after the six-byte block header, so the name can hold
            // 0-255 bytes.
            this.LengthOwnChassisId = this.ReadBytes(offsetData, sizeof(byte)).First();
            offsetData++;
            this.OwnChassisId = Encoding.UTF8.GetString(this.ReadBytes(offsetData, this.LengthOwnChassisId));
            offsetData = offsetData + this.LengthOwnChassisId;

            //add padding
            offsetData = offsetData + GetPadding(offsetData);

            // Example: with a chassis name of 5 bytes, the name ends at 12 and needs no padding,
            // so the MAC sits at 12-17. The offset then becomes 18, which is padded to 20 for the
            // IP address.
            this.MacAddress = this.ReadMacAddress(offsetData, Endianity.Big);
            // The MAC address is six bytes, which this line counts as a uint plus a ushort.
            offsetData = offsetData + sizeof(uint) + sizeof(ushort);

            //add padding
            offsetData = offsetData + GetPadding(offsetData);

            // The three addresses are consecutive four-byte values, so no padding is needed
            // between them.
            this.IpAddress = this.ReadIpV4Address(offsetData, Endianity.Big);
            offsetData = offsetData + sizeof(uint);

            this.SubnetMask = this.ReadIpV4Address(offsetData, Endianity.Big);
            offsetData = offsetData + sizeof(uint);

            this.StandardGateway = this.ReadIpV4Address(offsetData, Endianity.Big);
            offsetData = offsetData + sizeof(uint);          
        }

        private int GetPadding(int offset)
        {
            // Returns the 0-3 bytes needed to reach the next multiple of four. The outer % 4 turns
            // 4 into 0 for offsets that are already aligned. Examples: 18 gives 2, and 20 gives 0.
            return (4 - (offset % 4)) % 4;
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int Data = BlockHeader + 6;
        }
    }
}
