using System;

namespace PcapDotNet.Packets.PnioCm.IoLink.Enums
{
    /// <summary>
    /// 
    /// </summary>
    [Flags]
    public enum EPortStatusInfo : byte
    {
        /// <summary>
        /// No device
        /// </summary>
        NoDevice = 0b_0000_0000,
        /// <summary>
        /// Deactivated
        /// </summary>
        Deactivated = 0b_0000_0001,
        /// <summary>
        /// PortDiagnosis
        /// </summary>
        PortDiag = 0b_0000_0010,
        /// <summary>
        /// Preoperate
        /// </summary>
        Preoperate = 0b_0000_0011,
        /// <summary>
        /// Operate
        /// </summary>
        Operate = 0b_0000_0100,
        /// <summary>
        /// DI; Q=1
        /// </summary>
        DiCq = 0b_0000_0101,
        /// <summary>
        /// DO; Q=1
        /// </summary>
        DoCq = 0b_0000_0110,
        /// <summary>
        /// PowerOff
        /// </summary>
        PortPowerOff = 0b_1111_1110,
        /// <summary>
        /// Not available (should only occur in simulated mode)
        /// </summary>
        NotAvailable = 0b_1111_1111,
    }
}
