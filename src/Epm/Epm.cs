/*
 * Wraps an Endpoint Mapper payload and, at construction, parses its whole byte range as either a
 * response or a request, so only one of EpmRes and EpmReq is set and the other stays null.
 */
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.Epm
{
    /// <summary>
    /// Endpoint Mapper Datagram
    /// </summary>
    public class Epm : Datagram
    {
        public Epm(byte[] buffer, int offset, int length, bool isResponse, Endianity endianity)
            : base(buffer, offset, length)
        {
            ParseBlocks(isResponse, endianity);
        }

        public EpmReq EpmReq { get; private set; }
        public EpmRes EpmRes { get; private set; }

        /// <summary>
        /// Parse the Epm blocks
        /// </summary>
        private void ParseBlocks(bool isResponse, Endianity endianity)
        {
            // The bytes are not inspected to pick the kind; the caller's isResponse flag alone
            // decides.
            if (isResponse)
                EpmRes = new EpmRes(Buffer, StartOffset, Length, endianity);
            else
                EpmReq = new EpmReq(Buffer, StartOffset, Length, endianity);
        }
    }
}
