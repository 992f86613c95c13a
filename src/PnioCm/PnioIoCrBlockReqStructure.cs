/*
 * Parses and builds the IOCRBlockReq: a fixed run of communication parameters, then a variable
 * list of APIs, each holding two lists of slot, subslot and frame-offset entries. Parsing moves a
 * running offset through the block with a private big-endian reader that takes the offset by
 * reference. ReadDataObjects handles both lists of each API. Writing mirrors the same order and
 * widths field for field, uses WriteDataObjects for the lists, and fills in the header last.
 */
using System.Collections.Generic;
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IOCRBlockReq (0x0102): the communication relation's parameters, then per API the IO data
    /// objects and the IOCS it carries, each as slot, subslot and frame offset.
    /// </summary>
    public class PnioIoCrBlockReqStructure : Datagram
    {
        public PnioIoCrBlockReqStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Empty block for building a request; Write fills in the block length.
        /// </summary>
        public PnioIoCrBlockReqStructure()
            : base(new byte[0], 0, 0)
        {
            // The length 0 is replaced by Write. The version is 1.0.
            IodBlockHeader = new IodBlockHeader((ushort)CmBlockType.IoCrBlockReq, 0, 1, 0);
            Apis = new List<PnioIoCrApi>();
        }

        public IodBlockHeader IodBlockHeader { get; set; }

        public ushort IoCrType { get; set; }

        public ushort IoCrReference { get; set; }

        public ushort Lt { get; set; }

        public uint IoCrProperties { get; set; }

        public ushort DataLength { get; set; }

        public ushort FrameId { get; set; }

        public ushort SendClockFactor { get; set; }

        public ushort ReductionRatio { get; set; }

        public ushort Phase { get; set; }

        public ushort Sequence { get; set; }

        public uint FrameSendOffset { get; set; }

        public ushort WatchdogFactor { get; set; }

        public ushort DataHoldFactor { get; set; }

        public ushort IoCrTagHeader { get; set; }

        public MacAddress IoCrMulticastMacAddress { get; set; }

        public List<PnioIoCrApi> Apis { get; set; }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            // b counts from the block's start, and every read below advances it.
            int b = IodBlockHeader.Size;
            IoCrType = ReadUShort(ref b);
            IoCrReference = ReadUShort(ref b);
            Lt = ReadUShort(ref b);
            // The 4-byte fields use the base reader, which does not move b, so b is stepped by
            // hand after each.
            IoCrProperties = ReadUInt(b, Endianity.Big);
            b += sizeof(uint);
            DataLength = ReadUShort(ref b);
            FrameId = ReadUShort(ref b);
            SendClockFactor = ReadUShort(ref b);
            ReductionRatio = ReadUShort(ref b);
            Phase = ReadUShort(ref b);
            Sequence = ReadUShort(ref b);
            FrameSendOffset = ReadUInt(b, Endianity.Big);
            b += sizeof(uint);
            WatchdogFactor = ReadUShort(ref b);
            DataHoldFactor = ReadUShort(ref b);
            IoCrTagHeader = ReadUShort(ref b);
            IoCrMulticastMacAddress = ReadMacAddress(b, Endianity.Big);
            // Advances past the 6 bytes of the MAC address.
            b += MacAddress.SizeOf;

            Apis = new List<PnioIoCrApi>();
            // From here the size varies. Each API is 4 bytes plus two counted lists of 6-byte
            // entries. For example, one API with 2 data objects and 1 IOCS takes 4 + (2 + 12) + (2
            // + 6) = 26 bytes.
            int numberOfApis = ReadUShort(ref b);
            for (int i = 0; i < numberOfApis; i++)
            {
                var api = new PnioIoCrApi { Api = ReadUInt(b, Endianity.Big) };
                b += sizeof(uint);
                // IO data objects come before the IOCS, and both use the same entry layout, so
                // swapping these two calls would swap the lists.
                api.IoDataObjects = ReadDataObjects(ref b);
                api.Iocs = ReadDataObjects(ref b);
                Apis.Add(api);
            }
        }

        /// <summary>
        /// Reads a 2-byte count, then that many slot, subslot and frame-offset entries, and leaves
        /// b after the last one. A count of 0 gives an empty list and consumes only the count.
        /// </summary>
        private List<PnioIoDataObject> ReadDataObjects(ref int b)
        {
            var dataObjects = new List<PnioIoDataObject>();
            int count = ReadUShort(ref b);
            for (int i = 0; i < count; i++)
                dataObjects.Add(new PnioIoDataObject { SlotNumber = ReadUShort(ref b), SubslotNumber = ReadUShort(ref b), FrameOffset = ReadUShort(ref b) });
            return dataObjects;
        }

        /// <summary>
        /// Reads big-endian at offset, then moves offset past the 2 bytes, so ParseBlocks needs no
        /// hand-kept positions.
        /// </summary>
        private ushort ReadUShort(ref int offset)
        {
            ushort value = ReadUShort(offset, Endianity.Big);
            offset += sizeof(ushort);
            return value;
        }

        /// <summary>
        /// Writes the block big-endian, whatever the endianity argument says, with the block length
        /// counted from what is written.
        /// </summary>
        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            // The endianity argument is ignored. The body starts after the space kept for the
            // header, which is written last.
            int b = offset + IodBlockHeader.Size;
            buffer.Write(ref b, IoCrType, Endianity.Big);
            buffer.Write(ref b, IoCrReference, Endianity.Big);
            buffer.Write(ref b, Lt, Endianity.Big);
            buffer.Write(ref b, IoCrProperties, Endianity.Big);
            buffer.Write(ref b, DataLength, Endianity.Big);
            buffer.Write(ref b, FrameId, Endianity.Big);
            buffer.Write(ref b, SendClockFactor, Endianity.Big);
            buffer.Write(ref b, ReductionRatio, Endianity.Big);
            buffer.Write(ref b, Phase, Endianity.Big);
            buffer.Write(ref b, Sequence, Endianity.Big);
            buffer.Write(ref b, FrameSendOffset, Endianity.Big);
            buffer.Write(ref b, WatchdogFactor, Endianity.Big);
            buffer.Write(ref b, DataHoldFactor, Endianity.Big);
            buffer.Write(ref b, IoCrTagHeader, Endianity.Big);
            buffer.Write(ref b, IoCrMulticastMacAddress, Endianity.Big);
            // The API count comes from the list, so it always matches the entries that follow.
            buffer.Write(ref b, (ushort)Apis.Count, Endianity.Big);
            foreach (var api in Apis)
            {
                buffer.Write(ref b, api.Api, Endianity.Big);
                WriteDataObjects(buffer, ref b, api.IoDataObjects);
                WriteDataObjects(buffer, ref b, api.Iocs);
            }

            // The length leaves out the 4 bytes of type and length. For example, a block written
            // from offset 0 to b = 60 gets length 56.
            IodBlockHeader = new IodBlockHeader(IodBlockHeader.BlockType, (ushort)(b - offset - 4), IodBlockHeader.BlockVersionHigh, IodBlockHeader.BlockVersionLow);
            IodBlockHeader.Write(buffer, offset, Endianity.Big);
            return b;
        }

        /// <summary>
        /// Writes the list's count as a ushort, then each entry. The cast keeps only the low 16
        /// bits of a count above 65535.
        /// </summary>
        private static void WriteDataObjects(byte[] buffer, ref int b, List<PnioIoDataObject> dataObjects)
        {
            buffer.Write(ref b, (ushort)dataObjects.Count, Endianity.Big);
            foreach (var dataObject in dataObjects)
            {
                buffer.Write(ref b, dataObject.SlotNumber, Endianity.Big);
                buffer.Write(ref b, dataObject.SubslotNumber, Endianity.Big);
                buffer.Write(ref b, dataObject.FrameOffset, Endianity.Big);
            }
        }
    }

    /// <summary>
    /// One API of an IOCR: its IO data objects and its IOCS.
    /// </summary>
    public class PnioIoCrApi
    {
        /// <summary>
        /// Both lists start empty, so an API can be built by adding entries and then written.
        /// </summary>
        public PnioIoCrApi()
        {
            IoDataObjects = new List<PnioIoDataObject>();
            Iocs = new List<PnioIoDataObject>();
        }

        public uint Api { get; set; }

        public List<PnioIoDataObject> IoDataObjects { get; set; }

        public List<PnioIoDataObject> Iocs { get; set; }
    }

    /// <summary>
    /// Where the data (or the consumer status) of one subslot sits in the cyclic frame.
    /// </summary>
    public class PnioIoDataObject
    {
        public ushort SlotNumber { get; set; }

        public ushort SubslotNumber { get; set; }

        public ushort FrameOffset { get; set; }
    }
}
