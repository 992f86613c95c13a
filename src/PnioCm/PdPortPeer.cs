/*
 * Plain holder for one peer entry, filled field by field by PdPortDataRealStructure.ParseData. It
 * does no parsing of its own. The two length properties record the byte counts that were used to
 * decode the two ID strings.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class PdPortPeer
    {
        private IodBlockHeader blockHeader;

        /// <summary>
        /// Until the parser assigns them, the strings are null and the numbers are zero.
        /// </summary>
        public PdPortPeer()
        {
        }

        /// <summary>
        /// LengthPeerPortId
        /// </summary>
        public int LengthPeerPortId { get; set; }

        /// <summary>
        /// PeerPortId 
        /// </summary>
        public string PeerPortId { get; set; }

        /// <summary>
        /// LengthPeerChassisId
        /// </summary>
        public int LengthPeerChassisId { get; set; }

        /// <summary>
        /// PeerChassisId 
        /// </summary>
        public string PeerChassisId { get; set; }

        /// <summary>
        /// LineDelay
        /// </summary>
        public uint LineDelay { get; set; }

        /// <summary>
        /// PeerMacAddress 
        /// </summary>
        public PcapDotNet.Packets.Ethernet.MacAddress PeerMacAddress { get; set; }
    }
}
