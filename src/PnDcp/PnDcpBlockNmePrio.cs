namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// PN-DCP Control Block NME Prio (RequestBlock + ResponseBlock)
    /// </summary>
    public class PnDcpBlockNmePrio : Datagram
    {

        /// <summary>
        /// Takes the block payload after the four-byte option/suboption/length header; the priority
        /// fields are parsed at once, so the payload must hold at least four bytes.
        /// </summary>
        internal PnDcpBlockNmePrio(DcpOption option, DcpNmeDomainSuboption suboption, ushort dcpBlockLength, byte[] payload)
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
        public DcpNmeDomainSuboption Suboption { get; set; }

        /// <summary>
        /// DCP Block Length (without Option, Suboption and Padding).
        /// Can only be set on initial construction.
        /// </summary>
        public ushort DcpBlockLength { get; set; }

        /// <summary>
        /// Block Info (DomainNamePrio)
        /// </summary>
        public ushort BlockInfo { get; set; }

        /// <summary>
        /// Priority Value (PRIO-UUID): 0, 1..12288, 12289..40959 or 40960
        /// </summary>
        public ushort PriorityValue { get; set; }

        /// <summary>
        /// Priority Value (PRIO-UUID): Highest, High, Low or Lowest
        /// </summary>
        public NmePriority Priority { get; set; }

        /// <summary>
        /// Parses the payload.
        /// </summary>
        private void ParseBlocks()
        {
            // Both fields are big-endian; BlockInfo sits at byte 0 and the PRIO-UUID at byte 2.
            BlockInfo = ReadUShort(Offset.BlockInfo, Endianity.Big);
            PriorityValue = ReadUShort(Offset.PrioUuid, Endianity.Big);

            // determine the priority
            if (PriorityValue == 0)
            {
                Priority = NmePriority.Highest;
            }

            // Any value outside 0, 1..12288, 12289..40959 and 40960 (for example 50000) matches no
            // branch, so Priority keeps its default enum value.
            if (PriorityValue >= 1 && PriorityValue <= 12288)
            {
                Priority = NmePriority.High;
            }

            // Ranges do not overlap, so at most one branch assigns Priority; 12288 gives High and
            // 12289 gives Low.
            if (PriorityValue >= 12289 && PriorityValue <= 40959)
            {
                Priority = NmePriority.Low;
            }

            if (PriorityValue == 40960)
            {
                Priority = NmePriority.Lowest;
            }
        }

        #region Private

        /// <summary>
        /// Offsets are relative to the block payload, not the whole frame.
        /// </summary>
        static class Offset
        {
            public const int BlockInfo = 0;
            public const int PrioUuid = BlockInfo + sizeof(ushort);
        }

        #endregion

    }
}
