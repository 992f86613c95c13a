namespace PcapDotNet.Packets.PnioCm.IoLink.Enums
{
    /// <summary>
    /// 
    /// </summary>
    public enum EIolCallControl : byte
    {
        /// <summary>
        /// 
        /// </summary>
        Cancel = 0x00,
        /// <summary>
        /// 
        /// </summary>
        Write = 0x02,
        /// <summary>
        /// 
        /// </summary>
        Read = 0x03,
    }
}
