/*
 * Holds an interface reference from an endpoint mapper request: referent ID, interface UUID and
 * major and minor version, all set only in the constructor. EpmReq fills it when parsing, and
 * EpmLayer writes it in this field order.
 */
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.Epm
{
    public class EpmInterface
    {
        public EpmInterface(uint referentId, RpcObjectUuid epmInterface, ushort versionMajor, ushort versionMinor)
        {
            ReferentId = referentId;
            Interface = epmInterface;
            VersionMajor = versionMajor;
            VersionMinor = versionMinor;
        }

        public uint ReferentId { get; private set; }

        public RpcObjectUuid Interface { get; private set; }

        public ushort VersionMajor { get; private set; }

        public ushort VersionMinor { get; private set; }
    }
}
