/*
 * Parametrization source: zero is an external server, one is the CM initiator.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum ParametrizationServerEnum
    {
        ExternamPrmServer = 0,
        CmInitiator = 1
    }
}
