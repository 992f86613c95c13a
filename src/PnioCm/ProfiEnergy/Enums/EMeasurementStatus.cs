namespace PcapDotNet.Packets.PnioCm.ProfiEnergy.Enums
{
    /// <summary>
    /// Measurement STATUS of a PE_Energy_Value
    /// </summary>
    public enum EMeasurementStatus : int
    {
        /// <summary>
        /// Status of value unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Measurement is valid
        /// </summary>
        Valid = 1,

        /// <summary>
        /// Measurement not available
        /// </summary>
        NotAvailable = 2,

        /// <summary>
        /// Measurement temporarily not available
        /// </summary>
        TemporarilyNotAvailable = 3,
    }
}
