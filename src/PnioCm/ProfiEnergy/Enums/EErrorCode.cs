using System;

namespace PcapDotNet.Packets.PnioCm.ProfiEnergy.Enums
{
    /// <summary>
    /// ERROR Codes
    /// </summary>
    [Flags]
    public enum EErrorCode : int
    {
        /// <summary>
        /// 
        /// </summary>
        InvalidServideRequestId = 0b_0000_0000_0000_0001,

        /// <summary>
        /// 
        /// </summary>
        BadRequestReference = 0b_0000_0000_0000_0010,

        /// <summary>
        /// 
        /// </summary>
        InvalidModifier = 0b_0000_0000_0000_0011,

        /// <summary>
        /// 
        /// </summary>
        InvalidDataStructureIdentifierRq = 0b_0000_0000_0000_0100,

        /// <summary>
        /// 
        /// </summary>
        InvalidDataStructureIdentifierRs = 0b_0000_0000_0000_0101,

        /// <summary>
        /// No "PE Energy Saving Mode" supported
        /// </summary>
        NoPeEnergySavingModeSupported = 0b_0000_0000_0000_0110,

        /// <summary>
        /// 
        /// </summary>
        ResponseTooLong = 0b_0000_0000_0000_0111,

        /// <summary>
        /// 
        /// </summary>
        InvalidBlockHeader = 0b_0000_0000_0000_1000,

        /// <summary>
        /// No suitable "PE Energy Saving Mode" available
        /// </summary>
        NoSuitableEnergySavingModeAvailable = 0b_0000_0000_0101_0000,

        /// <summary>
        /// "Time" is != 0 - Time is not supported
        /// </summary>
        TimeIsNotSupported = 0b_0000_0000_0101_0001,

        /// <summary>
        /// Impermissible "PE_Mode_ID" - No such "PE Energy Saving Mode" supported
        /// </summary>
        ImpermissiblePeModeId = 0b_0000_0000_0101_0010,

        /// <summary>
        /// No switch to "PE_Energy_Saving_Mode" but controller does "Go Offline" or "Go Operate"
        /// </summary>
        NoSwitchToEnergySavingModeBecauseOfStateOperate = 0b_0000_0000_0101_0011,

        /// <summary>
        /// Service or function temporarily not available
        /// </summary>
        ServiceOrFunctionTemporarilyNotAvailable = 0b_0000_0000_0101_0100,

        /// <summary>
        /// Set or reset function for requested measurement value not available
        /// </summary>
        SetOrResetFunctionForRequestedMeasurementNotAvailable = 0b_0000_0000_0101_0101,
    }
}
