/*
 * Block type codes for port and interface data records; FOManufacturerSpecific is decimal 545,
 * which is 0x0221.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum DataBlockType
    {
        PDPortDataReal = 0x020F,
        PDPortStatistic = 0x0251,
        PDPortFODataReal = 0x0220,
        PDInterfaceMrpDataReal = 0x0212,
        PDInterfaceDataReal = 0x0240,
        FOManufacturerSpecific = 545,
        FODiagnosisInfo = 0x0228
    }
}
