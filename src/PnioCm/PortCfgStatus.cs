/*
 * Port configuration status codes 0 to 7, of which 0 and 6 are reserved.
 */
namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Table 885 – PortCfgStatus
    /// </summary>
    public enum PortCfgStatus
    {
        /// <summary>
        /// For PROFINET IO, the value “0” is reserved.
        /// </summary>
        Reserved = 0,

        NotTestable = 1,

        NoDevice = 2,

        /// <summary>
        /// The IO device detects a device or no device, but it is not able to identify the specific
        /// device type(see 4.12.3.9.4.2.5 Diagnosis).
        /// </summary>
        DeviceUnknown = 3,

        IncorrectDevice = 4,

        /// <summary>
        /// The port of the IO device is not to be tested.
        /// </summary>
        Deactivated = 5,

        /// <summary>
        /// Reserved2 gets 6 implicitly by following Deactivated 5, so inserting a member before it
        /// would shift its value.
        /// </summary>
        Reserved2,

        DeviceOk = 7
    }
}
