namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Block types of the asset management blocks that an I&amp;M5 record carries beside its I&amp;M5 data.
    /// </summary>
    public enum RecordDataType : ushort
    {
        InstallationOrder = CmBlockType.AmFullInfo,
        ConfigurationData = CmBlockType.AmHardwareOnly,
        AlternativeTargetModules = CmBlockType.AmFirmwareOnly
    }
}
