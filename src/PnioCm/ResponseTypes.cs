/*
 * 16-bit unsigned response type codes; Unknown is zero and therefore also the default.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ResponseTypes : ushort
    {
        Unknown = 0,
        Diagnosis = 0xF80C,
        ModuleDiagnosis = 0xC00C,
        ProfiEnergy = 0x80A0,
        /// <summary>
        /// Im0 to Im5 are consecutive from 0xAFF0, so Im n equals 0xAFF0 + n, for example Im3 is
        /// 0xAFF3.
        /// </summary>
        Im0 = 0xAFF0,
        Im1 = 0xAFF1,
        Im2 = 0xAFF2,
        Im3 = 0xAFF3,
        Im4 = 0xAFF4,
        Im5 = 0xAFF5,
        PdRealData = 0xF841,
        ArDataRecord = 0xF820,
        PdPortFoDataReal = 0x8060,
        PdPortStatistic = 0x8072,
        RealIdentificationData = 0xF000,
        Im0FilterData = 0xF840,
        IoLinkPortConfiguration = 0x00DD,
        AssetManagement = 0xF880,
        ApiData = 0xF821,
        RecordInputDataObjectElement = 0x8028,
        RecordOutputDataObjectElement = 0x8029,
        IoLinkIoMappingRecord = 0x00DE,
        ModuleBaseUnit = 0x00F4
    }
}
