using System;

namespace PcapDotNet.Packets.PnioCm.IoLink.Enums
{
    /// <summary>
    /// 
    /// </summary>
    [Flags]
    public enum EIolCallStatus : byte
    {
        /// <summary>
        /// 
        /// </summary>
        Done = 0x00,
        /// <summary>
        /// 
        /// </summary>
        IolErrorPdu = 0x80,
    }
}
