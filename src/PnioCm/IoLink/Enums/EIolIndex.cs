namespace PcapDotNet.Packets.PnioCm.IoLink.Enums
{
    /// <summary>
    /// 
    /// </summary>
    public enum EIolIndex : ushort
    {
        /// <summary>
        /// 
        /// </summary>
        DirectParameter1 = 0x0000,
        /// <summary>
        /// 
        /// </summary>
        DirectParameter2 = 0x0001,
        /// <summary>
        /// 
        /// </summary>
        SystemCommand = 0x0002,
        /// <summary>
        /// 
        /// </summary>
        DataStorageIndex = 0x0003,
        /// <summary>
        /// 
        /// </summary>
        DeviceAccessLocks = 0x000C,
        /// <summary>
        /// 
        /// </summary>
        ProfileCharacteristic = 0x000D,
        /// <summary>
        /// 
        /// </summary>
        PdInputDescriptor = 0x000E,
        /// <summary>
        /// 
        /// </summary>
        PdOutputDescriptor = 0x000F,
        /// <summary>
        /// 
        /// </summary>
        VendorName = 0x0010,
        /// <summary>
        /// 
        /// </summary>
        VendorText = 0x0011,
        /// <summary>
        /// 
        /// </summary>
        ProductName = 0x0012,
        /// <summary>
        /// 
        /// </summary>
        ProductId = 0x0013,
        /// <summary>
        /// 
        /// </summary>
        ProductText = 0x0014,
        /// <summary>
        /// 
        /// </summary>
        SerialNumber = 0x0015,
        /// <summary>
        /// 
        /// </summary>
        HardwareRevision = 0x0016,
        /// <summary>
        /// 
        /// </summary>
        FirmwareRevision = 0x0017,
        /// <summary>
        /// 
        /// </summary>
        ApplicationSpecificTag = 0x0018,
        /// <summary>
        /// 
        /// </summary>
        FunctionTag = 0x0019,
        /// <summary>
        /// 
        /// </summary>
        LocationTag = 0x001A,
        /// <summary>
        /// 
        /// </summary>
        ErrorCount = 0x0020,
        /// <summary>
        /// 
        /// </summary>
        DeviceStatus = 0x0024,
        /// <summary>
        /// 
        /// </summary>
        DetailedDeviceStatus = 0x0025,
        /// <summary>
        /// 
        /// </summary>
        ProcessDataInput = 0x0028,
        /// <summary>
        /// 
        /// </summary>
        ProcessDataOutput = 0x0029,
        /// <summary>
        /// 
        /// </summary>
        OffsetTime = 0x0030,
        /// <summary>
        /// 
        /// </summary>
        LocatorStartCommand = 0x007E,
        /// <summary>
        /// 
        /// </summary>
        LocatorStopCommand = 0x007F,
        /// <summary>
        /// 
        /// </summary>
        HardwareIdKey = 0x43BE,
    }
}
