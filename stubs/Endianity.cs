// Stand-in for the packet library's base (not part of this project): byte order and link kinds.
namespace PcapDotNet.Packets
{
    /// <summary>Byte order of a multi-byte value. Big puts the most significant byte first.</summary>
    public enum Endianity
    {
        Small,
        Big
    }

    /// <summary>The data link a layer belongs to.</summary>
    public enum DataLinkKind
    {
        Ethernet
    }
}
