/*
 * Parses PROFINET records laid out byte by byte as a device sends them: I&M0 to I&M5, asset
 * management, diagnosis, PDev real data, AR and API data, module base unit and IO-Link mapping.
 * Most records are parsed twice: once at offset 0, and once through Inside at offset Before with
 * 0xEE filler on both sides. A read that ignores the start offset or runs past the given length
 * therefore yields a wrong value. Block wraps content in a block header whose length field counts
 * the content plus two bytes, as the worked lengths below show.
 */
using System;
using PcapDotNet.Packets.PnioCm;
using Xunit;

namespace PcapDotNet.Packets.Tests
{
    /// <summary>Records read from devices, laid out by hand as a device sends them.</summary>
    public class RecordTests
    {
        internal static Bytes Im0Block()
        {
            // I&M0 content: vendor id, order id in 20 bytes, serial in 16, hardware revision 3,
            // then software revision as 'V' and three numbers. It continues with revision counter
            // 7, two profile words, I&M version bytes 1 and 1, and the supported mask, 54 bytes in
            // all.
            return new Bytes().Block(0x0020, new Bytes()
                .U16(0x002A).Text("6ES7 000-0AA00-0AA0", 20).Text("S C-X4U12345", 16).U16(3)
                .Text("V").U8(2, 1, 0).U16(7).U16(0xF600, 0x0004).U8(1, 1).U16(0x001E));
        }

        internal static Bytes AmFullInformationBlock(string annotation)
        {
            // Asset management full information: two zero bytes, a 16-byte identifier whose first
            // four bytes are 01 02 03 04, and 16 zero bytes. Then annotation, order id and two
            // more texts of 64 bytes each (the last is the hardware revision), serial in 16, 'V'
            // and three numbers, device identification words with vendor 0x002A second, and two
            // 16-bit fields.
            return new Bytes().Block(0x0036, new Bytes()
                .Zeros(2).U32(0x01020304, 0, 0, 0).Zeros(16)
                .Text(annotation, 64).Text("ORDER-1", 64).Text("V1.0", 64).Text("HW 2", 64).Text("SN-77", 16)
                .Text("V").U8(1, 2, 3).U16(0, 0x002A, 0x0301, 0).U16(5).U16(2));
        }

        internal const int Before = 5;

        /// <summary>The record behind <see cref="Before"/> other bytes and with more after it, as it lies inside a frame.</summary>
        internal static byte[] Inside(byte[] record)
        {
            return new Bytes().U8(0xEE, 0xEE, 0xEE, 0xEE, 0xEE).Raw(record).U8(0xEE, 0xEE, 0xEE, 0xEE, 0xEE, 0xEE, 0xEE, 0xEE).ToArray();
        }

        [Fact]
        public void Im0RecordReadsTheDeviceIdentity()
        {
            // 60 = 4 bytes of type and length + a length field of 56, which is the 54 bytes of
            // content + 2.
            Im0Record im0 = new Im0Record(Im0Block().ToArray(), 0, 60);
            Im0Record inside = new Im0Record(Inside(Im0Block().ToArray()), Before, 60);

            Assert.Equal(0x002A, im0.VendorId);
            Assert.Equal("6ES7 000-0AA00-0AA0", im0.OrderId);
            // The fixed-width text comes back without its fill: 12 characters from a 16-byte
            // field. Likewise, hardware revision 3 and version bytes 2, 1, 0 and 1, 1 come back as
            // text.
            Assert.Equal("S C-X4U12345", im0.SerialNumber);
            Assert.Equal("3", im0.HardwareRevision);
            Assert.Equal("V2.1.0", im0.SwRevision);
            Assert.Equal("1.1", im0.ImVersion);
            Assert.Equal(7, im0.RevisionCounter);
            Assert.Equal(0x001E, im0.ImSupported);
            Assert.Equal(0x0020, inside.BlockHeader.BlockType);
            Assert.Equal("6ES7 000-0AA00-0AA0", inside.OrderId);
            Assert.Equal("S C-X4U12345", inside.SerialNumber);
            Assert.Equal("V2.1.0", inside.SwRevision);
            Assert.Equal("1.1", inside.ImVersion);
        }

        [Fact]
        public void Im1ToIm4WrittenByTheLibraryReadBack()
        {
            byte[] im1 = new Im1Record { ImTagFunction = "pump", ImTagLocation = "hall 2" }.GetBytes();
            byte[] im2 = new Im2Record { ImDate = "2026-12-14 08:00" }.GetBytes();
            byte[] im3 = new Im3Record { ImDescriptor = "spare" }.GetBytes();
            byte[] signature = new Bytes().Text("crc1").U32(0x11111111, 0x22222222).Zeros(46).ToArray();
            byte[] im4 = new Im4Record { ImSignature = signature }.GetBytes();

            // 0x0038 = 56 = the 32-byte tag function + the 22-byte tag location + 2; the version
            // bytes are 1 and 0.
            Assert.Equal(new byte[] { 0x00, 0x21, 0x00, 0x38, 1, 0 }, im1.AsSpan(0, 6).ToArray());
            Im1Record readIm1 = new Im1Record(im1, 0, im1.Length);
            Assert.Equal("pump", readIm1.ImTagFunction);
            Assert.Equal("hall 2", readIm1.ImTagLocation);
            Assert.Equal("2026-12-14 08:00", new Im2Record(im2, 0, im2.Length).ImDate);
            Assert.Equal("spare", new Im3Record(im3, 0, im3.Length).ImDescriptor);
            Im4Record readIm4 = new Im4Record(im4, 0, im4.Length);
            // The signature's first four bytes are the text 'crc1' (0x63 0x72 0x63 0x31), read as
            // one big-endian number.
            Assert.Equal(0x63726331u, readIm4.UserStructureIdentifier);
            Assert.Equal(0x22222222u, readIm4.CheckOverallSubs);
            Assert.False(readIm4.IsEmpty);
            Assert.Equal(0x0021, new Im1Record(Inside(im1), Before, im1.Length).BlockHeader.BlockType);
            Assert.Equal(0x0022, new Im2Record(Inside(im2), Before, im2.Length).BlockHeader.BlockType);
            Assert.Equal(0x0023, new Im3Record(Inside(im3), Before, im3.Length).BlockHeader.BlockType);
            Assert.Equal(0x0024, new Im4Record(Inside(im4), Before, im4.Length).BlockHeader.BlockType);
        }

        [Fact]
        public void Im5RecordReadsItsDataAndAssetManagementBlocks()
        {
            Bytes im5Data = new Bytes().Block(0x0034, new Bytes()
                .Text("annotation", 64).Text("ORDER-5", 64).U16(0x002A).Text("SN-5", 16).U16(4).Text("V").U8(3, 2, 1));
            // The content starts with NumberOfEntries 2, which counts the I&M5 data block (0x0034)
            // and the asset management block (0x0036) together; the two end up in separate lists.
            byte[] record = new Bytes().Block(0x0025, new Bytes().U16(2)
                .Raw(im5Data.ToArray()).Raw(AmFullInformationBlock("module").ToArray())).ToArray();

            Im5Record im5 = new Im5Record(record, 0, record.Length);

            Assert.Equal(2, im5.NumberOfEntries);
            Assert.Equal("annotation", Assert.Single(im5.Im5Data).ImAnnotation);
            Assert.Equal("ORDER-5", im5.Im5Data[0].ImOrderId);
            Assert.Equal(0x002A, im5.Im5Data[0].VendorId);
            IAmInfo amInfo = Assert.Single(im5.AssetManagementBlocks).AmInfo;
            AmFullInformation full = Assert.IsType<AmFullInformation>(amInfo);
            Assert.Equal("module", full.ImAnnotation);
            Assert.Equal("SN-77", full.ImSerialNumber);
            Assert.Equal("HW 2", full.AmHardwareRevision);
            Assert.Equal(0x002A, full.AmDeviceIdentification.VendorId);
            // The identifier's first four bytes, 01 02 03 04, give its leading group 01020304.
            Assert.Equal("01020304-0000-0000-0000-000000000000", full.ImUniqueIdentifier.Uuid);
            Im5Record inside = new Im5Record(Inside(record), Before, record.Length);
            Assert.Equal(0x0025, inside.BlockHeader.BlockType);
            Assert.Equal("annotation", Assert.Single(inside.Im5Data).ImAnnotation);
            Assert.Single(inside.AssetManagementBlocks);
        }

        [Fact]
        public void AssetManagementBlockPicksTheInformationByBlockType()
        {
            // Hardware-only layout: 34 zero bytes, then annotation, order id and hardware revision
            // of 64 bytes each, serial in 16, device identification words, and two 16-bit fields,
            // the last read as ImHardwareRevision 9.
            byte[] hardwareOnly = new Bytes().Block(0x0037, new Bytes()
                .Zeros(2).Zeros(32).Text("sensor", 64).Text("ORDER-H", 64).Text("HW 9", 64).Text("SN-H", 16)
                .U16(0, 0x002A, 0x0102, 0).U16(1).U16(9)).ToArray();
            byte[] unknown = new Bytes().Block(0x0099, new Bytes().Zeros(8)).ToArray();

            AmHardwareOnlyInformation info = Assert.IsType<AmHardwareOnlyInformation>(new AssetManagementBlock(hardwareOnly, 0, hardwareOnly.Length).AmInfo);
            Assert.Equal("sensor", info.ImAnnotation);
            Assert.Equal("HW 9", info.AmHardwareRevision);
            Assert.Equal(9, info.ImHardwareRevision);
            // Block type 0x0099 matches no information type, so AmInfo is null.
            Assert.Null(new AssetManagementBlock(unknown, 0, unknown.Length).AmInfo);
        }

        internal static Bytes DiagnosisBlock(int userStructureIdentifier, Bytes entries)
        {
            // The 14 bytes before the entries are a 32-bit zero API, slot 1, subslot 2, channel
            // 0x8000, properties 0x0800 and the user structure identifier. With two 6-byte entries
            // the content is 26 bytes, so BlockLength is 28.
            return new Bytes().Block(0x0010, new Bytes().U32(0).U16(1, 2, 0x8000, 0x0800, userStructureIdentifier).Raw(entries.ToArray()));
        }

        [Fact]
        public void DeviceDiagnosticRecordReadsEachDiagnosisBlock()
        {
            // The identifier sets the entry size. It is 6 bytes for 0x8000 (channel, properties,
            // error type) and 12 for 0x8002, which adds an extended error type and a 32-bit add
            // value. It is 16 for 0x8003, which adds one more 32-bit value. Hence 40 = 14 + 24 + 2
            // and 32 = 14 + 16 + 2.
            byte[] record = new Bytes()
                .Raw(DiagnosisBlock(0x8000, new Bytes().U16(3, 0x0800, 0x0001).U16(4, 0x0800, 0x0002)).ToArray())
                .Raw(DiagnosisBlock(0x8002, new Bytes().U16(6, 0x0800, 0x0007, 0x8001).U32(0x11).U16(7, 0x0800, 0x0008, 0x8002).U32(0x22)).ToArray())
                .Raw(DiagnosisBlock(0x8003, new Bytes().U16(5, 0x0800, 0x0006, 0x8000).U32(0x1234, 1 << 8)).ToArray())
                .ToArray();

            DeviceDiagnosticRecord diagnosis = RsiReadResTests.Read(0xF80C, record).DeviceDiagnosticRecord;

            Assert.Equal(new ushort[] { 28, 40, 32 }, diagnosis.DiagnosisData.ConvertAll(d => d.BlockHeader.BlockLength));
            DiagnosisDataStructure channel = diagnosis.DiagnosisData[0];
            Assert.Equal(2, channel.SubslotNumber);
            Assert.Equal(new ushort[] { 1, 2 }, channel.ChannelDiagnosisList.ConvertAll(c => c.ChannelErrorType));
            DiagnosisDataStructure extended = diagnosis.DiagnosisData[1];
            Assert.Equal(new byte[] { 0, 6, 0x08, 0 }, extended.UserData);
            Assert.Equal(2, extended.ExtChannelDiagnosisList.Count);
            Assert.Equal(7, extended.ExtChannelDiagnosisList[1].ChannelNumber);
            Assert.Equal(0x8002, extended.ExtChannelDiagnosisList[1].ExtChannelErrorType);
            Assert.Equal(0x22u, extended.ExtChannelDiagnosisList[1].ExtChannelAddValue);
            ExtChannelDiagnosisStructure qualified = Assert.Single(diagnosis.DiagnosisData[2].QualifiedChannelDiagnosisList);
            Assert.Equal(0x8000, qualified.ExtChannelErrorType);
            Assert.Equal(0x1234u, qualified.ExtChannelAddValue);
            DeviceDiagnosticRecord inside = new DeviceDiagnosticRecord(Inside(record), Before, record.Length);
            Assert.Equal(new ushort[] { 28, 40, 32 }, inside.DiagnosisData.ConvertAll(d => d.BlockHeader.BlockLength));
            Assert.Equal(2, inside.DiagnosisData[0].SubslotNumber);
        }

        [Fact]
        public void DiagnosisBlockRunningPastTheRecordStopsTheParse()
        {
            byte[] whole = DiagnosisBlock(0x8000, new Bytes().U16(3, 0x0800, 0x0001)).ToArray();
            byte[] record = new Bytes().Raw(whole).Raw(whole).ToArray();

            // Two whole blocks are given with the length cut by one byte, so the second no longer
            // fits and the parse stops after the first rather than reading a partial block.
            Assert.Single(new DeviceDiagnosticRecord(record, 0, record.Length - 1).DiagnosisData);
        }

        [Fact]
        public void PdRealDataRecordReadsEachSubBlock()
        {
            // The port block is laid out by hand with Align4 padding. It starts with type 0x020F,
            // length 68, version, two zero bytes, slot 0, subslot 0x8001, own port id 'port-001'
            // with its length byte, and one peer. The peer's port id, chassis id, 32-bit line
            // delay and MAC follow, then MAU type, two boundary words, link state and media type.
            Bytes port = new Bytes().U16(0x020F, 68).U8(1, 0).Zeros(2).U16(0, 0x8001)
                .U8(8).Text("port-001").U8(1).Align4()
                .U8(8).Text("port-002").U8(5).Text("dev-b").Align4()
                .U32(0x10000100).U8(2, 0, 0, 0, 0, 9).Align4()
                .U16(0x0010).Align4().U32(1, 0).U8(2, 1).Align4().U32(1);
            // 72 = the 4 bytes of type and length + the 68 counted by the length field.
            Assert.Equal(72, port.Count);
            Bytes statistic = new Bytes().Block(0x0251, new Bytes().Zeros(2).U32(1, 2, 3, 4, 5, 6));
            Bytes interfaceData = new Bytes().Block(0x0240, new Bytes().U8(5).Text("dev-a").U8(2, 0, 0, 0, 0, 1).Zeros(2).U32(0x7F000001, 0xFF000000, 0));
            Bytes fibreOptic = new Bytes().Block(0x0220, new Bytes().Zeros(2).U32(1, 2).Block(0x0221, new Bytes().U8(0, 0x2A).U16(1).Zeros(2).U32(50)));
            // The 0x0400 block holds two zero bytes, a 32-bit zero, slot 0 and subslot 0x8001,
            // then the port, statistic, interface and fibre-optic blocks. Each of these lands in
            // its own property of one MultipleBlockDataStructure.
            byte[] record = new Bytes().Block(0x0400, new Bytes().Zeros(2).U32(0).U16(0, 0x8001).Raw(port.ToArray())
                .Raw(statistic.ToArray()).Raw(interfaceData.ToArray()).Raw(fibreOptic.ToArray())).ToArray();

            MultipleBlockDataStructure multiple = Assert.Single(RsiReadResTests.Read(0xF841, record).PdRealDataRecord.PdRealData);

            Assert.Equal(0x0251, multiple.PdPortStatisticStructure.BlockHeader.BlockType);
            Assert.Equal(0x0240, multiple.PdInterfaceDataReal.BlockHeader.BlockType);
            Assert.Equal(0x0220, multiple.PdPortFoDataRealStructure.BlockHeader.BlockType);
            Assert.Equal(0x0221, multiple.PdPortFoDataRealStructure.ManufacturerSpecific.BlockHeader.BlockType);
            PdPortDataRealStructure real = multiple.PdPortDataRealStructure;
            Assert.Equal(0x020F, real.BlockHeader.BlockType);
            Assert.Equal(0x8001, real.SubslotNumber);
            Assert.Equal("port-001", real.OwnPortID);
            PdPortPeer peer = Assert.Single(real.PdPortPeers);
            Assert.Equal("port-002", peer.PeerPortId);
            Assert.Equal("dev-b", peer.PeerChassisId);
            Assert.Equal(0x100u, peer.LineDelay);
            Assert.Equal("02:00:00:00:00:09", peer.PeerMacAddress.ToString());
            Assert.Equal(0x0010, (int)real.MauType);
            Assert.Equal(1u, real.DomainBoundary);
            Assert.Equal(1, (int)real.LinkState);
            Assert.Equal(1, (int)real.MediaType);
            MultipleBlockDataStructure inside = new MultipleBlockDataStructure(Inside(record), Before, record.Length);
            Assert.Equal(0x0400, inside.BlockHeader.BlockType);
            Assert.Equal("port-001", inside.PdPortDataRealStructure.OwnPortID);
            Assert.Equal(0x0251, inside.PdPortStatisticStructure.BlockHeader.BlockType);
            Assert.Equal(0x0220, new PdRealDataRecord(Inside(record), Before, record.Length).PdRealData[0].PdPortFoDataRealStructure.BlockHeader.BlockType);
        }

        [Fact]
        public void ArDataRecordReadsTheArsOfTheLegacyLayout()
        {
            // One AR. Its UUID comes from four 32-bit words, and 'ctrl' follows its 16-bit length
            // 4. It has one IOCR with frame id 0x8000 and responder port 0x8893, remote alarm
            // reference 2, and one API, 0.
            Bytes ar = new Bytes().U32(0xAABBCCDD, 0, 0, 1).U16(1).U32(0x11).Zeros(16).U16(4).Text("ctrl")
                .U16(1).U16(1).U32(2).U16(0x8000, 0x1234).U8(0x35, 0).U16(0x8892, 0x8893)
                .U16(1, 1, 2).Zeros(16).U16(0).U16(1).U32(0);
            byte[] record = new Bytes().Block(0x0018, new Bytes().U16(1).Raw(ar.ToArray())).ToArray();

            ArDataRecord arData = new ArDataRecord(record, 0, record.Length);

            Assert.Equal(1, arData.ArData.NumberOfArs);
            ArDataStructure read = Assert.Single(arData.ArData.ArDataBlocks);
            Assert.Equal("AABBCCDD-0000-0000-0000-000000000001", read.ArUuid.Uuid);
            Assert.Equal("ctrl", read.InitiatorStationName);
            Assert.Equal(0x8000, Assert.Single(read.IoCrBlocks).FrameId);
            Assert.Equal(0x8893, read.IoCrBlocks[0].ResponderUdprtPort);
            Assert.Equal(2, read.RemoteAlarmReference);
            Assert.Equal(new uint[] { 0 }, read.Apis);
            Assert.Equal("ctrl", Assert.Single(new ArDataRecord(Inside(record), Before, record.Length).ArData.ArDataBlocks).InitiatorStationName);
        }

        [Fact]
        public void ApiModuleBaseUnitAndIoLinkMappingRecordsRead()
        {
            byte[] apis = new Bytes().Block(0x0019, new Bytes().U16(2).U32(0, 0x4000)).ToArray();
            // The only difference from the header in IoLinkMappingStopsAtTheEndOfTheData is 0xFE
            // in place of 0, which turns IsEnabledPortQualifier on. Each port entry is 8 bytes. In
            // the first, 0x82 = 0x80 | 2 gives IsInputLengthInBits and InputLength 2; in the
            // second, the third byte gives InputOffsetByte 2 and the last byte gives OutputLength
            // 2.
            byte[] mapping = new Bytes().U16(0x4D41).U8(1, 2, 4, 2, 0xFE, 0)
                .U8(1, 8, 0, 0, 0x82, 0, 0, 0).U8(2, 8, 2, 0, 16, 0, 0, 2).ToArray();

            ApiDataRecord apiData = new ApiDataRecord(apis, 0, apis.Length);
            Assert.Equal(2, apiData.NumberOfApis);
            Assert.Equal(new uint[] { 0, 0x4000 }, apiData.Apis);
            Assert.Equal(0x0019, apiData.IodBlockHeader.BlockType);
            // The first byte decides HasWhiteBaseUnit: 1 gives true, 0 gives false.
            Assert.True(new ModuleBaseUnitRecord(new byte[] { 1 }, 0, 1).HasWhiteBaseUnit);
            Assert.False(new ModuleBaseUnitRecord(new byte[] { 0 }, 0, 1).HasWhiteBaseUnit);
            IoLinkIoMappingRecord ioMapping = new IoLinkIoMappingRecord(mapping, 0, mapping.Length);
            Assert.True(ioMapping.IsEnabledPortQualifier);
            Assert.Equal(2, ioMapping.Ports.Count);
            Assert.True(ioMapping.Ports[0].IsInputLengthInBits);
            Assert.Equal(2, ioMapping.Ports[0].InputLength);
            Assert.Equal(2, ioMapping.Ports[1].InputOffsetByte);
            Assert.Equal(2, ioMapping.Ports[1].OutputLength);
            Assert.Equal(new uint[] { 0, 0x4000 }, new ApiDataRecord(Inside(apis), Before, apis.Length).Apis);
            // Subtracting 8 from the length drops the second port entry, so only the first is read
            // from the offset-5 copy.
            IoLinkIoMappingRecord firstPortOnly = new IoLinkIoMappingRecord(Inside(mapping), Before, mapping.Length - 8);
            Assert.Equal(2, Assert.Single(firstPortOnly.Ports).InputLength);
        }

        [Fact]
        public void IoLinkMappingStopsAtTheEndOfTheData()
        {
            byte[] mapping = new Bytes().U16(0x4D41).U8(1, 2, 4, 2, 0, 0).U8(1, 8, 0, 0, 2, 0, 0, 0).ToArray();

            IoLinkIoMappingRecord ioMapping = new IoLinkIoMappingRecord(mapping, 0, mapping.Length);

            Assert.False(ioMapping.IsEnabledPortQualifier);
            // The data holds just one 8-byte port entry, so reading stops after it.
            Assert.Single(ioMapping.Ports);
        }
    }
}
