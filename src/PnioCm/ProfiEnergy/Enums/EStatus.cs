namespace PcapDotNet.Packets.PnioCm.ProfiEnergy.Enums
{
    /// <summary>
    /// 
    /// </summary>
    public enum EStatus : int
    {
        /// <summary>
        /// All neede values are computed and the output data are valid
        /// </summary>
        Ready = 1,

        /// <summary>
        /// I value are missing or at least one didnt get computed
        /// </summary>
        ReadyWithError = 2,

        /// <summary>
        /// At least one computed value couldnt take over
        /// </summary>
        DataIncomplete = 3,

    }
}
