/*
 * Builds RSI frames with RsiLayer inside a PROFINET frame (PnLayer with FrameId Rsi) over
 * Ethernet, parses them back through PnFrameTests.Read(...).Rsi, and checks connect, read, write,
 * control, error and response bodies. Send measures the body by running its Write delegate,
 * derives VarPartLen and RsiLength from that size and from whether an FOpnumOffset is present,
 * then builds the packet. Respond sends hand-laid response bytes unchanged as FragmentData.
 * ConnectRequest, ReadHeader, ModuleDiff and ArUuid are internal, so RpcFrameTests reuses the same
 * fixtures.
 */
using System;
using System.Collections.Generic;
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.Pn;
using PcapDotNet.Packets.PnioCm;
using PcapDotNet.Packets.Rpc;
using PcapDotNet.Packets.Rsi;
using Xunit;

namespace PcapDotNet.Packets.Tests
{
    /// <summary>RSI frames built with RsiLayer (or laid out by hand) and read back through <c>Pn.Rsi</c>.</summary>
    public class RsiFrameTests
    {
        /// <summary>
        /// Used as the AR UUID and the initiator object UUID, and in RpcFrameTests as the RPC
        /// activity UUID, so one string can be compared everywhere it is read back.
        /// </summary>
        internal const string ArUuid = "AABBCCDD-0001-0002-0304-050607080910";

        /// <summary>
        /// setBody attaches the body to the layer, while writeBody only reports its size. Both must
        /// describe the same body for the lengths to match what the builder writes.
        /// </summary>
        private static RsiDatagram Send(RsiPduTypeType type, RsiOpNum? opNum, Func<byte[], int, Endianity, int> writeBody, Action<RsiLayer> setBody, byte callSequence = 0)
        {
            RsiLayer rsi = new RsiLayer
            {
                DestinationServiceAccessPoint = 1,
                SourceServiceAccessPoint = 2,
                PduType = new RsiPduType((byte)(0x10 | (int)type)),
                AddFlags = new RsiAddFlags(0),
                SendSeqNum = 1,
                FOpnumOffset = opNum.HasValue ? new RsiFOpnumOffset { OpNum = opNum.Value, CallSequence = callSequence } : null
            };
            setBody(rsi);
            int bodyLength = writeBody(new byte[4096], 0, Endianity.Big);
            // VarPartLen adds 4 bytes for FOpnumOffset when it is present, and RsiLength adds 12
            // on top. A 40-byte body with an operation gives VarPartLen 44 and RsiLength 56.
            rsi.VarPartLen = (ushort)(bodyLength + (opNum.HasValue ? 4 : 0));
            rsi.RsiLength = 12 + rsi.VarPartLen;
            Packet packet = new PacketBuilder(PnFrameTests.Ethernet(), new PnLayer { FrameId = PnioFrameId.Rsi }, rsi).Build(DateTime.Now);
            return PnFrameTests.Read(packet).Rsi;
        }

        private static RsiDatagram Respond(RsiOpNum opNum, Bytes body)
        {
            byte[] raw = body.ToArray();
            // The delegate ignores the buffer and returns the raw length, because the raw bytes go
            // out through FragmentData. Every hand-laid response is sent as RtaTypeFrsp.
            return Send(RsiPduTypeType.RtaTypeFrsp, opNum, (buffer, offset, endianity) => raw.Length, rsi => rsi.FragmentData = raw);
        }

        /// <summary>
        /// One API with one IO data object at frame offset 0 and one IOCS entry at offset 3;
        /// IoCrReference is set equal to the IOCR type.
        /// </summary>
        private static PnioIoCrBlockReqStructure IoCr(ushort type, ushort frameId)
        {
            PnioIoCrApi api = new PnioIoCrApi { Api = 0 };
            api.IoDataObjects.Add(new PnioIoDataObject { SlotNumber = 1, SubslotNumber = 1, FrameOffset = 0 });
            api.Iocs.Add(new PnioIoDataObject { SlotNumber = 1, SubslotNumber = 1, FrameOffset = 3 });
            return new PnioIoCrBlockReqStructure
            {
                IoCrType = type, IoCrReference = type, Lt = 0x8892, DataLength = 40, FrameId = frameId, SendClockFactor = 32,
                ReductionRatio = 4, Phase = 1, WatchdogFactor = 3, DataHoldFactor = 3, IoCrTagHeader = 0xC000,
                IoCrMulticastMacAddress = new MacAddress("01:0e:cf:00:00:00"), Apis = new List<PnioIoCrApi> { api }
            };
        }

        /// <summary>
        /// The shared connect request has two IOCRs (types 1 and 2, frame IDs 0x8001 and 0xFFFF)
        /// and an alarm CR with local reference 7. It also has one expected module in slot 1 whose
        /// single submodule holds two data descriptions of 2 and 4 bytes. StationNameLength 10 is
        /// the length of "controller".
        /// </summary>
        internal static RsiConnectReq ConnectRequest()
        {
            PnioExpSubmodule submodule = new PnioExpSubmodule { SubslotNumber = 1, SubmoduleIdentNumber = 0x100, SubmoduleProperties = 3 };
            submodule.DataDescriptions.Add(new PnioDataDescription { DataDescription = 1, SubmoduleDataLength = 2, LengthIocs = 1, LengthIops = 1 });
            submodule.DataDescriptions.Add(new PnioDataDescription { DataDescription = 2, SubmoduleDataLength = 4, LengthIocs = 1, LengthIops = 1 });
            PnioExpModule module = new PnioExpModule { SlotNumber = 1, ModuleIdentNumber = 0x20, Submodules = new List<PnioExpSubmodule> { submodule } };
            return new RsiConnectReq
            {
                RspMaxLength = 4096, VendorId = 0x2A, DeviceId = 0x401, InstanceId = 1,
                PnioArBlockReq = new PnioArBlockReqStructure
                {
                    IodBlockHeader = new IodBlockHeader(0x0101, 64, 1, 0), ArType = ArTypeEnum.IocArSingle,
                    ArUuid = new RpcObjectUuid(ArUuid, Endianity.Big), SessionKey = 1, CmInitiatorMacAddress = new MacAddress("02:00:00:00:00:01"),
                    CmInitiatorObjectUuid = new RpcObjectUuid(ArUuid, Endianity.Big), ArProperties = new ArProperties(0x11),
                    CmInitiatorActivityTimeoutFactor = 600, CmInitiatorUdpRtPort = 0x8892, StationNameLength = 10, CmInitiatorStationName = "controller"
                },
                PnioIoCrBlockReq = new List<PnioIoCrBlockReqStructure> { IoCr(1, 0x8001), IoCr(2, 0xFFFF) },
                PnioExpSubmodulesReq = new List<PnioExpSubmoduleBlockReqStructure> { new PnioExpSubmoduleBlockReqStructure { Modules = new List<PnioExpModule> { module } } },
                PnioAlarmCrBlockReq = new PnioAlarmCrBlockReqStructure { IodBlockHeader = new IodBlockHeader(0x0103, 22, 1, 0), AlarmCrType = 1, Lt = 0x8892, RtaTimeoutFactor = 1, RtaRetries = 3, LocalAlarmReference = 7, MaxAlarmDataLength = 200 }
            };
        }

        [Fact]
        public void ConnectRequestReadsBackItsBlocks()
        {
            RsiConnectReq connect = ConnectRequest();

            RsiConnectReq read = Send(RsiPduTypeType.RtaTypeFreq, RsiOpNum.Connect, connect.Write, rsi => rsi.ConnectReq = connect).Request.Connect;

            Assert.Equal(0x401, read.DeviceId);
            Assert.Equal("controller", read.PnioArBlockReq.CmInitiatorStationName);
            Assert.Equal(ArUuid, read.PnioArBlockReq.ArUuid.Uuid);
            // Both IOCRs must come back in the order they were written.
            Assert.Equal(new ushort[] { 0x8001, 0xFFFF }, new[] { read.PnioIoCrBlockReq[0].FrameId, read.PnioIoCrBlockReq[1].FrameId });
            Assert.Equal("01:0e:cf:00:00:00", read.PnioIoCrBlockReq[1].IoCrMulticastMacAddress.ToString());
            Assert.Equal(3, read.PnioIoCrBlockReq[0].Apis[0].Iocs[0].FrameOffset);
            PnioExpSubmodule readSubmodule = read.PnioExpSubmodulesReq[0].Modules[0].Submodules[0];
            Assert.Equal(0x20u, read.PnioExpSubmodulesReq[0].Modules[0].ModuleIdentNumber);
            Assert.Equal(new ushort[] { 2, 4 }, readSubmodule.DataDescriptions.ConvertAll(d => d.SubmoduleDataLength));
            Assert.Equal(7, read.PnioAlarmCrBlockReq.LocalAlarmReference);
            // No SR info block was set, so none is read.
            Assert.Null(read.PnioSrInfoBlockReq);
        }

        internal static PnioReadReqHeader ReadHeader()
        {
            return new PnioReadReqHeader { SeqNumber = 3, ArUuid = new RpcObjectUuid(ArUuid, Endianity.Big), SubslotNumber = 1, Index = 0xAFF0, RecordDataLength = 4096 };
        }

        [Fact]
        public void ReadAndReadImplicitRequestsReadBack()
        {
            RsiReadReq readReq = new RsiReadReq { RspMaxLength = 4096, PnioReadReq = ReadHeader() };
            RsiReadImplicitReq implicitReq = new RsiReadImplicitReq { RspMaxLength = 4096, VendorId = 0x2A, DeviceId = 0x401, InstanceId = 1, PnioReadReq = ReadHeader() };

            // CallSequence 6 travels in FOpnumOffset and is checked on the frame, not on the body.
            RsiDatagram readFrame = Send(RsiPduTypeType.RtaTypeFreq, RsiOpNum.Read, readReq.Write, rsi => rsi.ReadReq = readReq, 6);
            PnioReadReqHeader read = readFrame.Request.Read.PnioReadReq;
            RsiReadImplicitReq readImplicit = Send(RsiPduTypeType.RtaTypeFreq, RsiOpNum.ReadImplicit, implicitReq.Write, rsi => rsi.ReadImplicitReq = implicitReq).Request.ReadImplicit;

            Assert.Equal(6, readFrame.FOpnumOffset.CallSequence);
            Assert.Equal(0xAFF0, read.Index);
            Assert.Equal(4096u, read.RecordDataLength);
            Assert.Equal(ArUuid, read.ArUuid.Uuid);
            Assert.Equal(0x401, readImplicit.DeviceId);
            Assert.Equal(3, readImplicit.PnioReadReq.SeqNumber);
            Assert.Equal(1, readImplicit.PnioReadReq.SubslotNumber);
        }

        [Fact]
        public void WriteRequestWithTwoRecordsReadsBack()
        {
            RsiWriteReq write = new RsiWriteReq
            {
                RspMaxLength = 4096,
                PnioWriteReq = new Dictionary<PnioWriteReqHeader, byte[]>
                {
                    { new PnioWriteReqHeader { Index = 0xAFF1, SubslotNumber = 1, RecordDataLength = 5 }, new byte[] { 1, 2, 3, 4, 5 } },
                    { new PnioWriteReqHeader { Index = 0xAFF2, SubslotNumber = 1, RecordDataLength = 2 }, new byte[] { 6, 7 } }
                }
            };

            RsiRequest request = Send(RsiPduTypeType.RtaTypeFreq, RsiOpNum.Write, write.Write, rsi => rsi.WriteReq = write).Request;
            RsiWriteReq read = request.Write;

            Assert.Equal(2, read.PnioWriteReq.Count);
            List<KeyValuePair<PnioWriteReqHeader, byte[]>> records = new List<KeyValuePair<PnioWriteReqHeader, byte[]>>(read.PnioWriteReq);
            Assert.Equal(0xAFF1, records[0].Key.Index);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, records[0].Value);
            Assert.Equal(0xAFF2, records[1].Key.Index);
            Assert.Equal(new byte[] { 6, 7 }, records[1].Value);
            // A write request frame exposes no PrmWriteEnd body.
            Assert.Null(request.PrmWriteEnd);
        }

        [Fact]
        public void ControlRequestAndResponseReadBack()
        {
            RsiControlReq control = new RsiControlReq { RspMaxLength = 4096, PnioControlReq = new PnioControlReq { ArUuid = new RpcObjectUuid(ArUuid, Endianity.Big), SessionKey = 3, ControlCommand = 1 } };
            RsiControlRes done = new RsiControlRes { PnioControlRes = new PnioControlRes { SessionKey = 3, ControlCommand = 8 } };

            PnioControlReq read = Send(RsiPduTypeType.RtaTypeFreq, RsiOpNum.Control, control.Write, rsi => rsi.ControlReq = control).Request.Control.PnioControlReq;
            PnioControlRes response = Send(RsiPduTypeType.RtaTypeFrsp, RsiOpNum.Control, done.Write, rsi => rsi.ControlRes = done).Response.Control.PnioControlRes;

            Assert.Equal(PnioControlBlock.Size, read.Length);
            Assert.Equal(3, read.SessionKey);
            Assert.Equal(1, read.ControlCommand);
            Assert.Equal(ArUuid, read.ArUuid.Uuid);
            // The block type reads back as 0x8110 although the test sets no block header on
            // PnioControlRes, so the writer supplies it.
            Assert.Equal(0x8110, response.IodBlockHeader.BlockType);
            Assert.Equal(8, response.ControlCommand);
        }

        /// <summary>
        /// Module-diff block 0x8104 with one API and one module (ident 0x20, state 2) holding one
        /// submodule (ident 0x100, state 0x0007). The 1s before each level make Modules and
        /// Submodules single-entry.
        /// </summary>
        internal static Bytes ModuleDiff()
        {
            return new Bytes().Block(0x8104, new Bytes().U16(1).U32(0).U16(1).U16(1).U32(0x20).U16(2).U16(1).U16(1).U32(0x100).U16(0x0007));
        }

        [Fact]
        public void ConnectResponseReadsItsBlocks()
        {
            // The body starts with a zero status word, then the blocks. The two 0x8102 blocks give
            // the two IOCR results in order. The six bytes 2,0,0,0,0,2 in the 0x8101 body are the
            // responder MAC. The second word of the 0x8103 body is read as LocalAlarmReference 3.
            Bytes body = new Bytes().U32(0)
                .Block(0x8101, new Bytes().U16(1).U32(0xAABBCCDD, 0, 0, 1).U16(1).U8(2, 0, 0, 0, 0, 2).U16(0x8892))
                .Block(0x8102, new Bytes().U16(1, 1, 0x8001))
                .Block(0x8102, new Bytes().U16(2, 2, 0x8002))
                .Block(0x8103, new Bytes().U16(1, 3, 200))
                .Raw(ModuleDiff().ToArray());

            RsiConnectRes connect = Respond(RsiOpNum.Connect, body).Response.Connect;

            Assert.Equal(0, connect.Status.ErrorCode);
            Assert.Equal("02:00:00:00:00:02", connect.PnioArBlockRes.CmResponderMacAddress.ToString());
            Assert.Equal(new ushort[] { 0x8001, 0x8002 }, connect.PnioIoCrBlockRes.ConvertAll(r => r.FrameId));
            Assert.Equal(3, connect.PnioAlarmCrBlockRes.LocalAlarmReference);
            PnioModuleDiffModule module = Assert.Single(connect.PnioModuleDiffBlock.Modules);
            Assert.Equal(2, module.ModuleState);
            Assert.Equal(0x0007, Assert.Single(module.Submodules).SubmoduleState);
        }

        [Fact]
        public void WriteReadAndErrorResponsesRead()
        {
            // A 64-byte write-response header. It has type 0x8008 and length 60 (64 less the 4
            // bytes of type and length) and index 0xAFF1 as the last of four 16-bit words. Its
            // status 0xDF80B000 has a top byte equal to the asserted ErrorCode 0xDF.
            Bytes writeHeader = new Bytes().U16(0x8008, 60).U8(1, 0).U16(1).Zeros(16).U32(0).U16(0, 1, 0, 0xAFF1).U32(54).U16(0, 0)
                .U32(0xDF80B000).Zeros(16);
            // The status word comes first, then the same header twice, so both write results carry
            // index 0xAFF1 and error code 0xDF.
            Bytes write = new Bytes().U32(0).Raw(writeHeader.ToArray()).Raw(writeHeader.ToArray());
            Bytes read = new Bytes().U32(0).Raw(RsiReadResTests.ReadResHeader(0xAFF0, 60).ToArray()).Raw(RecordTests.Im0Block().ToArray());
            // ErrorDecode comes from the second-highest byte of this status, 0x81.
            RsiError error = new RsiError { Status = new RsiStatus(0xDE810000) };

            RsiWriteRes writeRes = Respond(RsiOpNum.Write, write).Response.RsiWrite;
            RsiDatagram readRes = Respond(RsiOpNum.Read, read);
            // The error frame has no operation, so its VarPartLen is just the error body's size.
            RsiDatagram errorFrame = Send(RsiPduTypeType.RtaTypeErr, null, error.Write, rsi => rsi.Error = error);

            Assert.Equal(2, writeRes.PnioWriteRes.Count);
            Assert.Equal(0xAFF1, writeRes.PnioWriteRes[0].Index);
            Assert.Equal(0xDFu, writeRes.PnioWriteRes[1].PnioStatus.ErrorCode);
            Assert.Equal(RsiOpNum.Read, readRes.FOpnumOffset.OpNum);
            Assert.Equal(0x2A, readRes.Response.RsiRead.Im0Record.VendorId);
            // A response frame exposes no request.
            Assert.Null(readRes.Request);
            Assert.Equal(0x81, errorFrame.Error.Status.ErrorDecode);
            Assert.Null(errorFrame.Response);
        }

        [Fact]
        public void BlockRunningPastTheBodyStopsTheParse()
        {
            // The second 0x8102 header claims 40 bytes, but only 8 follow (2 version bytes plus
            // three words). Only the first IOCR result is kept, and no module-diff block is
            // produced.
            Bytes body = new Bytes().U32(0)
                .Block(0x8102, new Bytes().U16(1, 1, 0x8001))
                .U16(0x8102, 40).U8(1, 0).U16(2, 2, 0x8002);

            RsiConnectRes connect = Respond(RsiOpNum.Connect, body).Response.Connect;

            Assert.Single(connect.PnioIoCrBlockRes);
            Assert.Null(connect.PnioModuleDiffBlock);
        }
    }
}
