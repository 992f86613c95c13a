namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Value of the port quality offset byte of an IO-Link IO mapping that marks the port qualifier as enabled.
    /// </summary>
    public enum PortQualifier : byte
    {
        On = 0xFE
    }
}
