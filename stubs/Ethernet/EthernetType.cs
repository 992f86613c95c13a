// Stand-in for the packet library's base (not part of this project): EtherType values and what a layer after Ethernet offers.
namespace PcapDotNet.Packets.Ethernet
{
    public enum EthernetType : ushort
    {
        None = 0,
        IpV4 = 0x0800,
        Profinet = 0x8892,
        Lldp = 0x88CC
    }

    public interface IEthernetNextLayer : ILayer
    {
        EthernetType PreviousLayerEtherType { get; }

        MacAddress? PreviousLayerDefaultDestination { get; }
    }
}
