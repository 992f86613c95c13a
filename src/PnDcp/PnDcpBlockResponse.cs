using System.Linq;

namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// PN-DCP Control Block Response (ResponseBlock)
    /// </summary>
    public class PnDcpBlockResponse : Datagram
    {
        /// <summary>
        /// Parses at once, reading three single bytes from the payload: response option, response
        /// suboption and block error.
        /// </summary>
        internal PnDcpBlockResponse(DcpOption option, DcpControlSuboption suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;
            ParseBlocks();
        }

        /// <summary>
        /// DCP Header Option
        /// </summary>
        public DcpOption Option { get; set; }

        /// <summary>
        /// DCP Header Suboption
        /// </summary>
        public DcpControlSuboption Suboption { get; set; }

        /// <summary>
        /// DCP Block Length (without Option, Suboption and Padding). 
        /// Can only be set on initial construction.
        /// </summary>
        public ushort DcpBlockLength { get; set; }

        /// <summary>
        /// Response
        /// </summary>
        public byte Response { get; set; }

        /// <summary>
        /// Response Suboption
        /// </summary>
        public byte ResponseSuboption { get; set; }

        /// <summary>
        /// Block Error
        /// </summary>
        public DcpBlockError BlockError { get; set; }

        /// <summary>
        /// Parses the payload.
        /// </summary>
        private void ParseBlocks()
        {
            // FirstOrDefault yields 0 if the read returns no bytes.
            Response = ReadBytes(Offset.Response, DataLength.Response).FirstOrDefault();
            ResponseSuboption = ReadBytes(Offset.Suboption, DataLength.Suboption).FirstOrDefault();
            // The raw byte is cast to DcpBlockError with no range check, so unlisted codes pass
            // through as undefined enum values.
            BlockError = (DcpBlockError)ReadBytes(Offset.BlockError, DataLength.BlockError).FirstOrDefault();
        }

        #region Private

        private static class DataLength
        {
            public const int Response = 1;
            public const int Suboption = 1;
            public const int BlockError = 1;
        }

        /// <summary>
        /// Offsets run 0, 1, 2, one byte per field.
        /// </summary>
        private static class Offset
        {
            public const int Response = 0;
            public const int Suboption = Response + DataLength.Response;
            public const int BlockError = Suboption + DataLength.Suboption;
        }

        #endregion

    }
}
