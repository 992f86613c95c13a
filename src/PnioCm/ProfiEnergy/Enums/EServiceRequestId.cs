namespace PcapDotNet.Packets.PnioCm.ProfiEnergy.Enums
{
    /// <summary>
    /// 
    /// </summary>
    public enum EServiceRequestId : int
    {
        /// <summary>
        /// Request "PE_Start_Pause"
        /// </summary>
        Start_Pause = 0X_01,

        /// <summary>
        /// Request "PE_End_Pause"
        /// </summary>
        End_Pause = 0X_02,

        /// <summary>
        /// Request "PE_Query_Modes"
        /// </summary>
        Query_Modes = 0X_03,

        /// <summary>
        /// Request "PE_PEM_Status"
        /// </summary>
        PEM_Status = 0X_04,

        /// <summary>
        /// Request "PE_Identify"
        /// </summary>
        PE_Identify = 0X_05,

        /// <summary>
        /// Request "PE_Query_Version"
        /// </summary>
        Query_Version = 0X_06,

        /// <summary>
        /// Request "PE_Query_Attributes"
        /// </summary>
        Query_Attributes = 0X_07,

        /// <summary>
        /// Request "PE_Query_Measurement"
        /// </summary>
        Query_Measurement = 0X_10,

        /// <summary>
        /// Request "PE_Reset_Energy_Meters"
        /// </summary>
        Reset_Energy_Meters = 0X_11,

        /// <summary>
        /// Request "PE_Set_Meters"
        /// </summary>
        Set_Meters = 0X_12,

        /// <summary>
        /// Request "PE_Info_sleep_mod"e_ WOL
        /// </summary>
        Info_sleep_mode_WOL = 0X_20,

        /// <summary>
        /// Request "PE_Go_sleep_mode_WOL"
        /// </summary>
        Go_sleep_mode_WOL = 0X_21,
    }
}
