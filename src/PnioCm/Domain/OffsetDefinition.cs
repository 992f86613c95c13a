/*
 * Describes a field by its start offset and byte length; the one-argument form sets Length to -1,
 * which is the form used for the IolData field that is read to the end of the array.
 */
namespace PcapDotNet.Packets.PnioCm.Domain
{
    public struct OffsetDefinition
    {
        public OffsetDefinition(int offset)
        {
            Offset = offset;
            Length = -1;
        }

        public OffsetDefinition(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public int Offset { get; }
        public int Length { get; }
    }
}
