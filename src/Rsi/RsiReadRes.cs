/*
 * Parses a read response datagram into a status word and a map from read-result headers to the
 * record bytes that follow them, and then exposes typed views of those records on demand. The
 * constructor runs ParseBlocks once. ParseBlocks walks the blocks after the four-byte status,
 * keeps only IodReadResHeader blocks with their padded record data, and skips any other block by
 * its length. Each record property looks in that map for a header whose Index equals one
 * ResponseTypes value, builds its record type over the stored bytes on first access and caches it
 * in a private field. Replacing or editing the map later does not refresh records that are already
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PcapDotNet.Packets.PnioCm;
using PcapDotNet.Packets.PnioCm.ProfiEnergy;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiReadRes : Datagram
    {
        /// <summary>
        /// Keys are the read-result headers found by ParseBlocks. Each value is that header's
        /// record bytes, or a one-byte zero array when the header declared no record data.
        /// </summary>
        private Dictionary<IodReadResHeader, byte[]> pnioReadRes;
        /// <summary>
        /// Cache fields for the typed views below. Each stays null until its getter finds a
        /// matching index, and it also stays null when the Im block-type check or the PeIdentify
        /// check rejects the bytes.
        /// </summary>
        private DeviceDiagnosticRecord deviceDiagnosticRecord;
        private PortConfigurationRecord portConfigurationRecord;
        private PeIdentify peIdentify;
        private Im0Record im0Record;
        private Im1Record im1Record;
        private Im2Record im2Record;
        private Im3Record im3Record;
        private PdRealDataRecord pdRealDataRecord;
        private PdPortFoDataRealRecord pdPortFoDataRealRecord;
        private PdPortStatisticRecord pdPortStatisticRecord;
        private ArDataRecord arDataRecord;
        private RealIdentificationDataRecord realIdentificationData;
        private Im0FilterDataRecord im0FilterDataRecord;
        private ApiDataRecord apiDataRecord;
        private AssetManagementData assetManagementRecord;
        private RecordInputDataObjectElement recordInputDataObjectElement;
        private RecordOutputDataObjectElement recordOutputDataObjectElement;
        private IoLinkIoMappingRecord ioLinkIoMappingRecord;
        private ModuleBaseUnitRecord moduleBaseUnitRecord;
        private Im4Record im4Record;
        private Im5Record im5Record;


        /// <summary>
        /// The map must exist before ParseBlocks runs, because parsing stores every read-result
        /// header into it.
        /// </summary>
        public RsiReadRes(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            PnioReadRes = new Dictionary<IodReadResHeader, byte[]>();
            ParseBlocks();
        }

        /// <summary>
        /// Set during construction from the first four bytes of the datagram, read big-endian.
        /// </summary>
        public RsiStatus Status { get; private set; }

        /// <summary>
        /// Assigning a new map does not clear record fields already cached from the old one, so
        /// getters used earlier keep returning the old records.
        /// </summary>
        public Dictionary<IodReadResHeader, byte[]> PnioReadRes
        {
            get { return pnioReadRes; }
            set { pnioReadRes = value; }
        }

        /// <summary>
        /// Accepts either the Diagnosis or the ModuleDiagnosis index. When both are present, the
        /// first matching pair in the dictionary's enumeration order is used.
        /// </summary>
        public DeviceDiagnosticRecord DeviceDiagnosticRecord
        {
            get
            {
                if (deviceDiagnosticRecord == null)
                {
                    // The Any check guards the lookup. When nothing matches, FirstOrDefault
                    // returns a default pair whose Value is null, and reading its Length would
                    // throw. Every getter below uses the same two-step pattern.
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.Diagnosis || p.Key.Index == (ushort)ResponseTypes.ModuleDiagnosis))
                    {
                        // Even if several headers share the index, only the first one found is
                        // decoded.
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.Diagnosis || p.Key.Index == (ushort)ResponseTypes.ModuleDiagnosis);
                        deviceDiagnosticRecord = new DeviceDiagnosticRecord(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return deviceDiagnosticRecord;
            }
        }

        /// <summary>
        /// Unlike the other views, this record is built from the whole byte array with no offset or
        /// length arguments.
        /// </summary>
        public PortConfigurationRecord IoLinkMasterPortConfigurationRecord
        {
            get
            {
                if (portConfigurationRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.IoLinkPortConfiguration))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.IoLinkPortConfiguration);
                        portConfigurationRecord = new PortConfigurationRecord(recordPair.Value);
                    }
                }
                return portConfigurationRecord;
            }
        }

        public PeIdentify PeIdentify
        {
            get
            {
                if (peIdentify == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.ProfiEnergy))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.ProfiEnergy);
                        PeIdentify tempPeIdentify = new PeIdentify(recordPair.Value, 0, recordPair.Value.Length);
                        // If the bytes do not carry a PeIdentify service request id, nothing is
                        // cached. The getter then returns null and decodes the bytes again on
                        // every call.
                        if (tempPeIdentify.RequestResponseHeader.ServiceRequestId.IsPeIdentify)
                            peIdentify = tempPeIdentify;
                    }
                }
                return peIdentify;
            }
        }

        public Im0Record Im0Record
        {
            get
            {
                if (im0Record == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.Im0))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.Im0);
                        Im0Record tempIm0Record = new Im0Record(recordPair.Value, 0, recordPair.Value.Length);
                        // A record whose block header type is not Im0 is discarded, so the getter
                        // returns null instead of a mis-typed record. The Im1 to Im5 getters below
                        // repeat this check with their own block type, and they also decode again
                        // on each call while rejected.
                        if ((CmBlockType)tempIm0Record.BlockHeader.BlockType == CmBlockType.Im0)
                            im0Record = tempIm0Record;
                    }
                }
                return im0Record;
            }
        }

        public Im1Record Im1Record
        {
            get
            {
                if (im1Record == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.Im1))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.Im1);
                        Im1Record tempIm1Record = new Im1Record(recordPair.Value, 0, recordPair.Value.Length);
                        if ((CmBlockType)tempIm1Record.BlockHeader.BlockType == CmBlockType.Im1)
                            im1Record = tempIm1Record;
                    }
                }
                return im1Record;
            }
        }

        public Im2Record Im2Record
        {
            get
            {
                if (im2Record == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.Im2))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.Im2);
                        Im2Record tempIm2Record = new Im2Record(recordPair.Value, 0, recordPair.Value.Length);
                        if ((CmBlockType)tempIm2Record.BlockHeader.BlockType == CmBlockType.Im2)
                            im2Record = tempIm2Record;
                    }
                }
                return im2Record;
            }
        }

        public Im3Record Im3Record
        {
            get
            {
                if (im3Record == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.Im3))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.Im3);
                        Im3Record tempIm3Record = new Im3Record(recordPair.Value, 0, recordPair.Value.Length);
                        if ((CmBlockType)tempIm3Record.BlockHeader.BlockType == CmBlockType.Im3)
                            im3Record = tempIm3Record;
                    }
                }
                return im3Record;
            }
        }

        public Im4Record Im4Record
        {
            get
            {
                if (im4Record == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.Im4))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.Im4);
                        Im4Record tempIm4Record = new Im4Record(recordPair.Value, 0, recordPair.Value.Length);
                        if ((CmBlockType)tempIm4Record.BlockHeader.BlockType == CmBlockType.Im4)
                            im4Record = tempIm4Record;
                    }
                }
                return im4Record;
            }
        }

        public Im5Record Im5Record
        {
            get
            {
                if (im5Record == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.Im5))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.Im5);
                        Im5Record tempIm5Record = new Im5Record(recordPair.Value, 0, recordPair.Value.Length);
                        if ((CmBlockType)tempIm5Record.BlockHeader.BlockType == CmBlockType.Im5)
                            im5Record = tempIm5Record;
                    }
                }
                return im5Record;
            }
        }

        /// <summary>
        /// This record is cached without any block-type check, so whatever bytes are stored under
        /// the PdRealData index are decoded as this type. The remaining getters follow the same
        /// unchecked pattern.
        /// </summary>
        public PdRealDataRecord PdRealDataRecord
        {
            get
            {
                if (pdRealDataRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.PdRealData))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.PdRealData);
                        pdRealDataRecord = new PdRealDataRecord(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return pdRealDataRecord;
            }
        }

        public PdPortFoDataRealRecord PdPortFoDataRealRecord
        {
            get
            {
                if (pdPortFoDataRealRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.PdPortFoDataReal))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.PdPortFoDataReal);
                        pdPortFoDataRealRecord = new PdPortFoDataRealRecord(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return pdPortFoDataRealRecord;
            }
        }

        public PdPortStatisticRecord PdPortStatisticRecord
        {
            get
            {
                if (pdPortStatisticRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.PdPortStatistic))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.PdPortStatistic);
                        pdPortStatisticRecord = new PdPortStatisticRecord(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return pdPortStatisticRecord;
            }
        }

        public ArDataRecord ArDataRecord
        {
            get
            {
                if (arDataRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.ArDataRecord))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.ArDataRecord);
                        arDataRecord = new ArDataRecord(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return arDataRecord;
            }
        }

        public ModuleBaseUnitRecord ModuleBaseUnitRecord
        {
            get
            {
                if (moduleBaseUnitRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.ModuleBaseUnit))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.ModuleBaseUnit);
                        moduleBaseUnitRecord = new ModuleBaseUnitRecord(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return moduleBaseUnitRecord;
            }
        }

        public RealIdentificationDataRecord RealIdentificationDataRecord
        {
            get
            {
                if (realIdentificationData == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.RealIdentificationData))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.RealIdentificationData);
                        realIdentificationData = new RealIdentificationDataRecord(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return realIdentificationData;
            }
        }

        public Im0FilterDataRecord Im0FilterDataRecord
        {
            get
            {
                if (im0FilterDataRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.Im0FilterData))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.Im0FilterData);
                        im0FilterDataRecord = new Im0FilterDataRecord(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return im0FilterDataRecord;
            }
        }

        public ApiDataRecord ApiDataRecord
        {
            get
            {
                if (apiDataRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.ApiData))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.ApiData);
                        apiDataRecord = new ApiDataRecord(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return apiDataRecord;
            }
        }

        /// <summary>
        /// The property name differs from the stored type AssetManagementData, but the lookup and
        /// caching work the same way as the others.
        /// </summary>
        public AssetManagementData AssetManagementRecord
        {
            get
            {
                if (assetManagementRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.AssetManagement))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.AssetManagement);
                        assetManagementRecord = new AssetManagementData(recordPair.Value, 0, recordPair.Value.Length);
                    }
                }
                return assetManagementRecord;
            }
        }

        public RecordInputDataObjectElement RecordInputDataObjectElement
        {
            get
            {
                if (recordInputDataObjectElement == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.RecordInputDataObjectElement))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.RecordInputDataObjectElement);
                        recordInputDataObjectElement = new RecordInputDataObjectElement(recordPair.Value, 0,
                            recordPair.Value.Length);
                    }
                }
                return recordInputDataObjectElement;
            }
        }

        public RecordOutputDataObjectElement RecordOutputDataObjectElement
        {
            get
            {
                if (recordOutputDataObjectElement == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.RecordOutputDataObjectElement))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.RecordOutputDataObjectElement);
                        recordOutputDataObjectElement = new RecordOutputDataObjectElement(recordPair.Value, 0,
                            recordPair.Value.Length);
                    }
                }
                return recordOutputDataObjectElement;
            }
        }

        public IoLinkIoMappingRecord IoLinkIoMappingRecord
        {
            get
            {
                if (ioLinkIoMappingRecord == null)
                {
                    if (PnioReadRes.Any(p => p.Key.Index == (ushort)ResponseTypes.IoLinkIoMappingRecord))
                    {
                        var recordPair = PnioReadRes.FirstOrDefault(p => p.Key.Index == (ushort)ResponseTypes.IoLinkIoMappingRecord);
                        ioLinkIoMappingRecord = new IoLinkIoMappingRecord(recordPair.Value, 0,
                            recordPair.Value.Length);
                    }
                }
                return ioLinkIoMappingRecord;
            }
        }
        /// <summary>
        /// Walks the blocks from Offset.Payload to the end of the datagram. It stops at the first
        /// block whose header or declared contents would run past the end, so a truncated datagram
        /// still keeps every header parsed before that point.
        /// </summary>
        private void ParseBlocks()
        {
            // The status comes before the first block, so it is read before the loop starts.
            Status = new RsiStatus(ReadUInt(Offset.Status, Endianity.Big));

            // i is a position relative to the start of this datagram, not to Buffer.
            int i = Offset.Payload;
            // Length is this datagram's length, and every bounds check below compares against it.
            int end = Length;

            while (i < end)
            {
                // Fewer bytes remain than a block header needs, so the leftover bytes are ignored.
                if (end - i < IodBlockHeader.Size)
                    break;

                // Buffer is the shared underlying array, so the datagram's StartOffset is added to
                // reach the block.
                IodBlockHeader block = new IodBlockHeader(Buffer, StartOffset + i, IodBlockHeader.Size);

                // A block occupies BlockLength plus four bytes. For example, BlockLength 60 gives
                // a blockSize of 64.
                int blockSize = block.BlockLength + 4;
                // A declared size larger than what remains means a cut-off block, so parsing stops
                // rather than reading past Length.
                if (blockSize > end - i)
                    break;

                // Blocks of any other type fall through and are skipped by blockSize alone.
                if ((CmBlockType)block.BlockType == CmBlockType.IodReadResHeader)
                {
                    IodReadResHeader pnioReadRes = new IodReadResHeader(Buffer, i + StartOffset, blockSize);
                    // This value is stored when the header declares no record data, so every map
                    // entry has a non-null array.
                    byte[] pnioData = new byte[] { 0x00 };

                    // Record data follows directly after the header block and is then padded to a
                    // 4-byte boundary before the next block; the header's own size is added below.
                    if (pnioReadRes.RecordDataLength > 0)
                    {
                        // The earlier size test guarantees that end - i - blockSize is not
                        // negative, so the uint cast cannot wrap. If the record data is longer
                        // than what remains, parsing stops and this header is not stored.
                        if (pnioReadRes.RecordDataLength > (uint)(end - i - blockSize))
                            break;
                        // ReadBytes is given the datagram-relative position with no StartOffset
                        // added, unlike the header constructors, which index Buffer directly.
                        pnioData = ReadBytes(i + blockSize, (int)pnioReadRes.RecordDataLength);
                        // i moves past the record data first, so that i + blockSize is the
                        // position just after the data when the padding is computed.
                        i += (int)pnioReadRes.RecordDataLength;

                        // Worked example: a header at i = 4 with blockSize 64 and 10 data bytes. i
                        // becomes 14, GetPadding(78) returns 2, i becomes 16, and adding blockSize
                        // at the end of the loop gives 80, a multiple of four.
                        i += GetPadding(i + blockSize);
                    }
                    // The indexer, unlike Add, replaces the value of an equal existing key instead
                    // of throwing.
                    PnioReadRes[pnioReadRes] = pnioData;
                }

                // Skips the header block itself. Together with the data and padding already added,
                // this places i at the next block.
                i += blockSize;
            }
        }

        /// <summary>
        /// Returns how many bytes are needed to reach the next multiple of four from the given
        /// datagram-relative offset.
        /// </summary>
        private int GetPadding(int offset)
        {
            // The outer modulo turns the 4 produced for an aligned offset into 0. For example,
            // offset 80 gives 0, 78 gives 2 and 77 gives 3.
            return (4 - offset % 4) % 4;
        }

        /// <summary>
        /// Byte positions measured from the start of this datagram.
        /// </summary>
        private static class Offset
        {
            public const int Status = 0x00;
            /// <summary>
            /// The four-byte status fills the bytes before this position, which is why block
            /// parsing starts here.
            /// </summary>
            public const int Payload = 0x04;
        }
    }
}
