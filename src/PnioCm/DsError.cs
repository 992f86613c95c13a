/*
 * Data storage error codes 0 to 7; NoError is zero, and every other value is a parameter error
 * variant.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum DsError
    {
        NoError = 0x0,
        ParamError = 0x1,
        ParamErrorPort = 0x2,
        ParamErrorId = 0x3,
        ParamErrorCdo = 0x4,
        ParamErrorPassword = 0x5,
        ParamErrorRes4 = 0x6,
        ParamErrorRes5 = 0x7
    }
}
