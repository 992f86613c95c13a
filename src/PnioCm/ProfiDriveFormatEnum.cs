/*
 * ProfiDrive formats; besides Unknown, only Word, 6, is named.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ProfiDriveFormatEnum
    {
        Unknown = 0,
        Word = 6,
    }
}
