namespace PcapDotNet.Packets.PnioCm.ProfiEnergy.Enums
{
    /// <summary>
    /// Method used to cause the device to wake up from sleep mode
    /// </summary>
    public enum EWakeUpMethod :  int
    {
        /// <summary>
        /// Unknown or undefined method
        /// </summary>
        Unknown = 0x_0000_0000,

        /// <summary>
        /// Wake on LAN magic packet
        /// </summary>
        MagicPacket = 0x_0000_0001,

        /// <summary>
        /// Wake up over LAN, vendor specific method
        /// </summary>
        VendorSpecific = 0x_0000_0002,
    }
}
