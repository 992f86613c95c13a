/*
 * Block type codes for PROFINET IO connection-manager blocks. In each request/response pair named
 * here, the response code is the request code with bit 15 set, for example IodReadReqHeader 9 and
 * IodReadResHeader 0x8009, or ArBlockReq 0x0101 and ArBlockRes 0x8101.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum CmBlockType
    {
        //0x0008 IODWriteReqHeader IODWriteReqHeader
        IodWriteReqHeader = 8,
        IodWriteResHeader = 0x8008,
        IodReadReqHeader = 9,
        IodReadResHeader = 0x8009,
        IodReleaseReq = 0x114, //0x0114 IODReleaseReq IODReleaseReq
        IodReleaseRes = 0x8114,
        IodControlReq = 0x110,
        IodApplicationReadyReq = 0x112,
        IodControlRes = 0x8110,
        IodApplicationReadyRes = 0x8112,
        ModuleDiffBlock = 0x8104,
        ArBlockReq = 0x0101,
        ArBlockRes = 0x8101,
        IoCrBlockReq = 0x102,
        IoCrBlockRes = 0x8102,
        AlarmAckLowBlockReq = 0x8002,
        AlarmAckHighBlockReq = 0x8001,
        AlarmCrBlockReq = 0x0103,
        AlarmCrBlockRes = 0x8103,
        ExpectedSubmoduleBlockReq = 0x104,
        Im0FilterDataSubmoduleHeader = 48,
        Im0FilterDataDeviceHeader = 0x32,
        /// <summary>
        /// Im0 to Im5 take consecutive decimal values 32 to 37, and Im0FilterDataSubmoduleHeader,
        /// 48, is 0x30.
        /// </summary>
        Im0 = 32,
        Im1 = 33,
        Im2 = 34,
        Im3 = 35,
        Im4 = 36,
        Im5 = 37,
        Im5Data = 52,
        AmFullInfo = 54,
        AmHardwareOnly = 55,
        AmFirmwareOnly = 56,
        SrInfoBlock = 266,
        SecurityConfiguration = 12352,
        CredentialSet = 12353,
        SecurityRequestBlock = 282
    }
}
