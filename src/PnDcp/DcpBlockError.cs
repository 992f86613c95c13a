/*
 * Block Error codes reported for DCP blocks; only the defined codes 0 to 6 have members.
 */
namespace PcapDotNet.Packets.PnDcp
{
    //Table 525 – Field Error
    /// <summary>
    /// Values for the Block Error field.
    /// </summary>
    public enum DcpBlockError
    {
        /// <summary>
        /// Ok is zero, so it is also the default value.
        /// </summary>
        Ok = 0x00,
        OptionNotSupported = 0x01,
        SuboptionNotSupported = 0x02,
        SuboptionNotSet = 0x03,
        ResourceError = 0x04,
        SetNotPossible = 0x05,
        InOperationSetNotPossible = 0x06
        // 7-0x7F DCR
        // Reserved, range to be managed by the 
        // controller
        // 0x80-0xFF Manufacturer specific
    }
}
