/*
 * Suboption codes within the DCP DeviceProperties option, numbered 1 to 7; no member is zero, so a
 * default value matches none of them.
 */
namespace PcapDotNet.Packets.PnDcp
{
    //Table 509 – Suboptions for DeviceProperties 
    ///<summary>
    ///Values for the Suboption field in the DevicePropsOption DCP option.
    /// </summary>
    public enum DcpDevicePropsSuboption
    {
        ManufacturerSpecific = 0x01,
        NameOfStation = 0x02,
        DeviceId = 0x03,
        DeviceRole = 0x04,
        DeviceOptions = 0x05,
        AliasNameOptions = 0x06,
        DeviceInstance = 0x07
    }
}
