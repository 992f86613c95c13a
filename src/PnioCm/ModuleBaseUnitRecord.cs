/*
 * Reads the first byte of the record at construction and sets HasWhiteBaseUnit only when that byte
 * is exactly 0x01. Any other value, including 0x02, gives false.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class ModuleBaseUnitRecord : Datagram
    {
        public ModuleBaseUnitRecord(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public bool HasWhiteBaseUnit { get; set; }

        public void ParseBlocks()
        {
            HasWhiteBaseUnit = ReadByte(Offset.HasWhiteBaseUnit) == 0x01;
        }

        private static class Offset
        {
            public const int HasWhiteBaseUnit = 0;
        }
    }
}
