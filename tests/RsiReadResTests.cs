/*
 * Tests that RsiReadRes splits a read-response payload into a status word, one or more
 * IODReadResHeader blocks and their record data, and exposes each known record type as a typed
 * property. The ReadResHeader and Read helpers build a payload the way a device sends it, and
 * every test feeds that payload to RsiReadRes. A record property is set only when both the
 * header's index and the record's own block type match, and otherwise stays null. Some tests also
 * parse at a non-zero offset through RecordTests.Inside, to check that offsets are taken relative
 * to the start of the slice.
 */
using System.Linq;
using PcapDotNet.Packets.PnioCm;
using PcapDotNet.Packets.PnioCm.IoLink.Enums;
using PcapDotNet.Packets.PnioCm.ProfiEnergy.Enums;
using PcapDotNet.Packets.Rsi;
using Xunit;

namespace PcapDotNet.Packets.Tests
{
    /// <summary>Read-response payloads as a device sends them: status, IODReadResHeader, record data.</summary>
    public class RsiReadResTests
    {
        /// <summary>
        /// Builds a 64-byte header of block type 0x8009. The 60 that follows the type counts every
        /// field after the type and length fields: 2+2+16+4+8+4+4+20 = 60. Only the index and the
        /// record data length vary between calls.
        /// </summary>
        internal static Bytes ReadResHeader(int index, int recordDataLength)
        {
            return new Bytes().U16(0x8009, 60).U8(1, 0).U16(1).Zeros(16).U32(0).U16(0, 1, 0, index)
                .U32((uint)recordDataLength).U16(0, 0).Zeros(20);
        }

        /// <summary>
        /// Puts a 4-byte status in front of one header and its record. The header's length field is
        /// taken from record.Length, so the parser sees exactly one complete record.
        /// </summary>
        internal static RsiReadRes Read(int index, byte[] record, uint status = 0)
        {
            byte[] payload = new Bytes().U32(status).Raw(ReadResHeader(index, record.Length).ToArray()).Raw(record).ToArray();
            return new RsiReadRes(payload, 0, payload.Length);
        }

        [Fact]
        public void Im0IsReadOnlyWhenItsBlockTypeMatches()
        {
            byte[] im0 = RecordTests.Im0Block().ToArray();
            byte[] notIm0 = (byte[])im0.Clone();
            // Changes the low byte of the block type, leaving the index 0xAFF0 as it is, so that
            // only the block-type check can reject this record.
            notIm0[1] = 0x21;

            RsiReadRes response = Read(0xAFF0, im0, 0xDE800000);

            // The error code is the top byte of the status word, so 0xDE800000 gives 0xDE.
            Assert.Equal(0xDE, response.Status.ErrorCode);
            IodReadResHeader header = Assert.Single(response.PnioReadRes).Key;
            Assert.Equal(0xAFF0, header.Index);
            Assert.Equal(60u, header.RecordDataLength);
            Assert.Equal("6ES7 000-0AA00-0AA0", response.Im0Record.OrderId);
            Assert.Null(Read(0xAFF0, notIm0).Im0Record);
            Assert.Null(response.Im1Record);
            // The same payload is rebuilt with status 0 and parsed at offset RecordTests.Before
            // inside a larger buffer.
            byte[] payload = new Bytes().U32(0).Raw(ReadResHeader(0xAFF0, 60).ToArray()).Raw(im0).ToArray();
            RsiReadRes inside = new RsiReadRes(RecordTests.Inside(payload), RecordTests.Before, payload.Length);
            Assert.Equal("6ES7 000-0AA00-0AA0", inside.Im0Record.OrderId);
        }

        [Fact]
        public void RecordsAfterTheFirstAreReadInTurn()
        {
            // Three zero bytes follow the 5-byte first record, so the second header starts at
            // offset 4+64+5+3 = 76. The test expects the parser to step over them rather than read
            // them as a header.
            byte[] payload = new Bytes().U32(0).Raw(ReadResHeader(0xAFF1, 5).ToArray()).U8(1, 2, 3, 4, 5).Zeros(3)
                .Raw(ReadResHeader(0xAFF2, 2).ToArray()).U8(6, 7).ToArray();

            RsiReadRes response = new RsiReadRes(payload, 0, payload.Length);

            Assert.Equal(2, response.PnioReadRes.Count);
            Assert.Equal(new[] { 0xAFF1, 0xAFF2 }, response.PnioReadRes.Keys.Select(h => (int)h.Index));
            // The last value is the second record's data only, so record bytes are cut at each
            // header's RecordDataLength.
            Assert.Equal(new byte[] { 6, 7 }, response.PnioReadRes.Values.Last());
        }

        /// <summary>
        /// Holds one API, 0, with two modules. Slot 0 has ident 0x00010000 and two submodules,
        /// subslot 1 → 0x11 and subslot 0x8000 → 0x12. Slot 1 has ident 0x00020000 and no
        /// submodules. Each count comes before the entries it counts.
        /// </summary>
        private static Bytes Apis()
        {
            return new Bytes().U16(1).U32(0).U16(2)
                .U16(0).U32(0x00010000).U16(2).U16(1).U32(0x11).U16(0x8000).U32(0x12)
                .U16(1).U32(0x00020000).U16(0);
        }

        [Fact]
        public void RealIdentificationDataListsTheSlotsAndSubmodules()
        {
            byte[] record = new Bytes().Block(0x0013, Apis()).ToArray();
            RsiReadRes response = Read(0xF000, record);
            RealIdentificationDataRecord real = response.RealIdentificationDataRecord;

            Assert.Equal(0x0013, real.IodBlockHeader.BlockType);
            Im0FilterDataApi api = Assert.Single(real.Apis);
            Assert.Equal(2, api.Modules.Count);
            Assert.Equal(0x00010000u, api.Modules[0].ModuleIdentNumber);
            Assert.Equal(0x12u, api.Modules[0].SubmoduleIdentNumbers[0x8000]);
            Assert.Equal(2, api.Modules[0].SubmoduleIdentNumbers.Count);
            Assert.Equal(1, api.Modules[1].SlotNumber);
            Assert.Empty(api.Modules[1].SubmoduleIdentNumbers);
            // The header key also carries the raw record bytes, including the block header written
            // by Block.
            Assert.Equal(record, Assert.Single(response.PnioReadRes).Key.Record);
        }

        [Fact]
        public void Im0FilterDataReadsTheSubmoduleAndDeviceBlocks()
        {
            // A 0x0030 block with the two-module layout from Apis is followed by a 0x0032 block
            // holding one module, slot 0, whose subslot 1 maps to 0x11. The test checks that the
            // two blocks land in separate properties.
            byte[] record = new Bytes().Block(0x0030, Apis())
                .Block(0x0032, new Bytes().U16(1).U32(0).U16(1).U16(0).U32(0x00010000).U16(1).U16(1).U32(0x11)).ToArray();

            Im0FilterDataRecord filter = Read(0xF840, record).Im0FilterDataRecord;

            Assert.Equal(2, filter.Im0FilterDataSubmodule.Apis[0].Modules.Count);
            RealIdentificationModule device = Assert.Single(Assert.Single(filter.Im0FilterDataDevice.Apis).Modules);
            Assert.Equal(0x11u, device.SubmoduleIdentNumbers[1]);
            Im0FilterDataRecord inside = new Im0FilterDataRecord(RecordTests.Inside(record), RecordTests.Before, record.Length);
            Assert.Equal(0x11u, Assert.Single(Assert.Single(inside.Im0FilterDataDevice.Apis).Modules).SubmoduleIdentNumbers[1]);
        }

        [Fact]
        public void PeIdentifyIsReadOnlyForTheIdentifyService()
        {
            // Both blocks share type 0x0801 and differ in the first body byte. With 5, the bytes
            // 3, 1, 2, 5 are read as a count of 3 and then three service ids.
            Bytes identify = new Bytes().Block(0x0801, new Bytes().U8(5, 7, 1, 1).U8(3, 1, 2, 5));
            Bytes queryModes = new Bytes().Block(0x0801, new Bytes().U8(3, 7, 1, 1).U8(0));

            PnioCm.ProfiEnergy.PeIdentify peIdentify = Read(0x80A0, identify.ToArray()).PeIdentify;

            Assert.Equal(7, peIdentify.RequestResponseHeader.RequestReference);
            Assert.Equal(EStatus.Ready, peIdentify.RequestResponseHeader.Status);
            Assert.Equal(new[] { EServiceRequestId.Start_Pause, EServiceRequestId.End_Pause, EServiceRequestId.PE_Identify },
                peIdentify.SupportedServiceRequestIds);
            // A leading 3 in place of 5 leaves PeIdentify null under the same index 0x80A0.
            Assert.Null(Read(0x80A0, queryModes.ToArray()).PeIdentify);
        }

        [Fact]
        public void DataObjectElementsReadTheirStatesAndData()
        {
            // Holds the states and a length of 2 followed by two data bytes. The asserted Iops is
            // 0x80.
            Bytes input = new Bytes().Block(0x0015, new Bytes().U8(1, 0x80).U8(1, 0x80).U16(2).U8(0x12, 0x34));
            // Opens with the 16-bit substitute-active flag. The 16-bit length 3 sits before Iocs
            // 0x80, then come the three data bytes and a trailing Iops byte.
            Bytes output = new Bytes().Block(0x0016, new Bytes().U16(1).U8(1, 1).U16(3).U8(0x80).U8(1, 2, 3).U8(0x60));

            RecordInputDataObjectElement inputElement = Read(0x8028, input.ToArray()).RecordInputDataObjectElement;
            RecordOutputDataObjectElement outputElement = Read(0x8029, output.ToArray()).RecordOutputDataObjectElement;

            Assert.Equal(new byte[] { 0x80 }, inputElement.Iops);
            Assert.Equal(new byte[] { 0x12, 0x34 }, inputElement.Data);
            Assert.Equal(1, outputElement.SubstituteActiveFlag);
            Assert.Equal(new byte[] { 0x80 }, outputElement.Iocs);
            Assert.Equal(new byte[] { 1, 2, 3 }, outputElement.Data);
            Assert.Equal(new byte[] { 0x60 }, outputElement.Iops);
        }

        [Fact]
        public void IoLinkPortConfigurationAndPortStatusRecordsReadEachPort()
        {
            // Describes two ports. Port one has mode 3, vendor 0x0136 and device 0x000102, and
            // port two has mode 1 and zero ids. The two leading bytes 1, 2 end with the port count
            // the test asserts.
            byte[] configuration = new Bytes().U8(1, 2).U8(3, 0, 0, 0).U16(0x0136).U32(0x000102)
                .U8(1, 0, 0, 0).U16(0).U32(0).ToArray();
            byte[] status = new Bytes().U8(1, 2).U8(0x00, 0x84).U8(0x03, 0x00).U8(0x04, 0x07).U8(0x00, 0x02).ToArray();

            PortConfigurationRecord read = Read(0xDD, configuration).IoLinkMasterPortConfigurationRecord;
            // Built straight from the bytes, without a read-response wrapper around it.
            MasterPortStatusRecord portStatus = new MasterPortStatusRecord(status);

            Assert.Equal(2, read.PortsConfiguration.Count);
            Assert.Equal(3, read.PortsConfiguration[0].PortMode);
            Assert.Equal(0x0136, read.PortsConfiguration[0].VendorId);
            Assert.Equal(0x102u, read.PortsConfiguration[0].DeviceId);
            Assert.Equal(1, read.PortsConfiguration[1].PortMode);
            Assert.True(portStatus.MasterStatus.Activated);
            Assert.True(portStatus.MasterStatus.MemoryAccess);
            Assert.False(portStatus.MasterStatus.IParSupport);
            Assert.True(portStatus.MasterStatusDetail.PortConfig);
            Assert.True(portStatus.MasterStatusDetail.AdditionalPortConfig);
            Assert.Equal(2, portStatus.PortsStatus.Count);
            Assert.Equal(EPortStatusInfo.Operate, portStatus.PortsStatus[0].PortStatusInfo);
            Assert.Equal(PortCfgStatus.DeviceOk, portStatus.PortsStatus[0].PortCfgStatus);
            Assert.Equal(PortCfgStatus.NoDevice, portStatus.PortsStatus[1].PortCfgStatus);
        }

        [Fact]
        public void RecordRunningPastThePayloadStopsTheParse()
        {
            // The header announces 60 record bytes but only 59 follow. The whole record is
            // dropped, so no partial entry is added and Im0Record stays null.
            byte[] payload = new Bytes().U32(0).Raw(ReadResHeader(0xAFF0, 60).ToArray()).Raw(new byte[59]).ToArray();

            RsiReadRes response = new RsiReadRes(payload, 0, payload.Length);

            Assert.Empty(response.PnioReadRes);
            Assert.Null(response.Im0Record);
        }

        [Fact]
        public void DiagnosisIsReadUnderEitherIndex()
        {
            // Holds a single diagnosis entry, so every successful read below gives exactly one
            // item.
            byte[] diagnosis = RecordTests.DiagnosisBlock(0x8000, new Bytes().U16(3, 0x0800, 0x0001)).ToArray();

            Assert.Single(Read(0xF80C, diagnosis).DeviceDiagnosticRecord.DiagnosisData);
            Assert.Single(Read(0xC00C, diagnosis).DeviceDiagnosticRecord.DiagnosisData);
            // The same block under index 0xE00C yields no DeviceDiagnosticRecord, so only 0xF80C
            // and 0xC00C select this parser.
            Assert.Null(Read(0xE00C, diagnosis).DeviceDiagnosticRecord);
        }
    }
}
