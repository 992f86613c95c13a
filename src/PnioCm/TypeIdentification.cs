/*
 * Asset type identification codes; 0 to 7 are consecutive, while the carrier and terminal modules
 * jump to 0x100 and 0x101.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum TypeIdentification
    {
        Unspecified = 0,
        StandardController = 1,
        PCbasedStation = 2,
        IoModuleorIoSubmodule = 3,
        CommunicationModule = 4,
        InterfaceModule = 5,
        ActiveNetworkInfrastructureComponent = 6,
        MediaAttachmentUnit = 7,
        CarrierModule = 0x100,
        TerminalModule = 0x101
    }
}
