namespace PcapDotNet.Packets.Lldp
{
    /// <summary>
    /// ProfinetIo subtypes.
    /// </summary>
    public enum ProfinetSubtype
    {
        /// <summary>
        /// The round trip delay between an IO supervisor and an IO device.
        /// </summary>
        MeasuredDelay = 1,
        
        /// <summary>
        /// To connect or disconnect ports for significance or insignificance of level changes.
        /// </summary>
        PortStatus = 2,
        
        /// <summary>
        /// A unique identifier of an Ethernet interface controller.
        /// </summary>
        ChassisMac = 5
    }
}
