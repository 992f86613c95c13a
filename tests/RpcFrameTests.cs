/*
 * Builds DCE/RPC datagrams as Ethernet/IPv4/UDP frames with PacketBuilder, parses the raw buffer
 * again, and checks that header fields and the PNIO-CM and EPM bodies read back. Rpc makes a
 * header whose data representation and UUID byte order follow one flag. Send sets FragmentLength
 * from the body layer and any FragmentData, then Build assembles the layer stack. Respond lays a
 * response body out by hand in FragmentData. The connect request, read header, module-diff block
 * and AR UUID come from RsiFrameTests, so the RPC and RSI paths are checked against the same data.
 */
using System;
using System.Collections.Generic;
using PcapDotNet.Packets.Epm;
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.IpV4;
using PcapDotNet.Packets.PnioCm;
using PcapDotNet.Packets.Rpc;
using PcapDotNet.Packets.Transport;
using Xunit;

namespace PcapDotNet.Packets.Tests
{
    /// <summary>DCE/RPC frames over UDP, read back through <c>new Packet(...).Ethernet.IpV4.Udp.Rpc</c>.</summary>
    public class RpcFrameTests
    {
        /// <summary>
        /// DeviceInterface is the default interface UUID of every header built by Rpc; EpmInterface
        /// is passed only for the endpoint-mapper lookup frames.
        /// </summary>
        private const string DeviceInterface = "DEA00001-6C97-11D1-8271-00A02442DF7D";
        private const string EpmInterface = "E1AF8308-5D1F-11C9-91A4-08002B14A0FA";

        /// <summary>
        /// The single littleEndian flag sets both the integer-representation byte (0x10 or 0x00)
        /// and the Endianity used for the object, interface and activity UUIDs. Because of this,
        /// the same UUID strings must read back in both orders. FragmentLength is not set here;
        /// Send or the caller supplies it.
        /// </summary>
        private static RpcLayer Rpc(RpcPacketType packetType, RpcOperation opNum, bool littleEndian = true, string interfaceUuid = DeviceInterface)
        {
            Endianity endianity = littleEndian ? Endianity.Small : Endianity.Big;
            return new RpcLayer
            {
                Version = 4, PacketType = packetType, Flags1 = 0x20,
                DataRepresentation = new RpcDataRepresentation((byte)(littleEndian ? 0x10 : 0x00), 0, 0),
                ObjectUuid = new RpcObjectUuid("DEA00000-6C97-11D1-8271-0001002A0401", endianity),
                Interface = new RpcObjectUuid(interfaceUuid, endianity),
                Activity = new RpcObjectUuid(RsiFrameTests.ArUuid, endianity),
                ServerBootTime = 7, InterfaceVersion = 1, SequenceNum = 9, OpNum = opNum, InterfaceHint = 0xFFFF, ActivityHint = 0xFFFF
            };
        }

        private static RpcDatagram Send(RpcLayer rpc, Layer body)
        {
            // FragmentLength must cover every byte after the header. With Body(64) and no
            // FragmentData it is 84, the FragmentLen and payload length asserted in
            // HeaderFieldsReadInBothByteOrders. A frame from Respond has no body layer, so only
            // its FragmentData counts.
            rpc.FragmentLength = (ushort)((body == null ? 0 : body.Length) + (rpc.FragmentData == null ? 0 : rpc.FragmentData.Length));
            return Build(rpc, body);
        }

        private static RpcDatagram Build(ILayer rpc, Layer body = null)
        {
            List<ILayer> layers = new List<ILayer>
            {
                PnFrameTests.Ethernet(),
                new IpV4Layer { Source = new IpV4Address("127.0.0.1"), Destination = new IpV4Address("127.0.0.2") },
                new UdpLayer { SourcePort = 0xC001, DestinationPort = (ushort)UdpPorts.ProfinetCm },
                rpc
            };
            if (body != null)
                layers.Add(body);
            // The frame is parsed again from its raw buffer, so every assertion checks values read
            // from bytes rather than the layer objects handed to the builder.
            Packet packet = new PacketBuilder(layers.ToArray()).Build(DateTime.Now);
            return new Packet(packet.Buffer, packet.Timestamp, DataLinkKind.Ethernet).Ethernet.IpV4.Udp.Rpc;
        }

        /// <summary>A PNIO-CM body with the given blocks; ArgsLength counts them.</summary>
        private static PnioArLayer Body(int blocksLength, uint argsMaximum = 4096)
        {
            // ArLength is the block bytes plus 20 for five 32-bit words: ArgsMaximum, ArgsLength,
            // and the array's maximum, offset and actual count. Body(64) gives 84.
            return new PnioArLayer
            {
                ArgsMaximum = argsMaximum, ArgsLength = (uint)blocksLength, Array = new PnioCmArray((int)argsMaximum, 0, blocksLength), ArLength = 20 + blocksLength
            };
        }

        /// <summary>
        /// Runs a body's Write into a scratch 4096-byte buffer and returns how many bytes were
        /// written. The buffer is thrown away; only the size is used.
        /// </summary>
        private static int Size(Func<byte[], int, Endianity, int> write)
        {
            return write(new byte[4096], 0, Endianity.Big);
        }

        /// <summary>A response body laid out by hand: NDR words little-endian, then the blocks.</summary>
        private static RpcDatagram Respond(RpcOperation opNum, uint status, Bytes blocks)
        {
            RpcLayer rpc = Rpc(RpcPacketType.Response, opNum);
            // The five little-endian words are the status, the block length, 4096, zero and the
            // block length again. Send therefore sets FragmentLength to 20 + blocks.Count.
            rpc.FragmentData = new Bytes().U32Le(status, (uint)blocks.Count, 4096, 0, (uint)blocks.Count).Raw(blocks.ToArray()).ToArray();
            return Send(rpc, null);
        }

        [Fact]
        public void HeaderFieldsReadInBothByteOrders()
        {
            // The same assertions must hold for both byte orders; only IntegerRepresentation is
            // expected to differ.
            foreach (bool littleEndian in new[] { true, false })
            {
                PnioArLayer body = Body(64);
                body.ReadReqHeader = RsiFrameTests.ReadHeader();

                RpcDatagram rpc = Send(Rpc(RpcPacketType.Request, RpcOperation.Read, littleEndian), body);

                Assert.Equal(littleEndian ? RpcByteOrder.LittleEndian : RpcByteOrder.BigEndian, rpc.DataRepresentation.IntegerRepresentation);
                Assert.Equal(RpcPacketType.Request, rpc.PacketType);
                Assert.Equal(DeviceInterface, rpc.Interface.Uuid);
                Assert.Equal(RsiFrameTests.ArUuid, rpc.Activity.Uuid);
                Assert.Equal(7, rpc.ServerBootTime);
                Assert.Equal(9u, rpc.SequenceNum);
                Assert.Equal(RpcOperation.Read, rpc.OpNum);
                Assert.Equal(84, rpc.FragmentLen);
                Assert.Equal(84, rpc.Payload.Length);
                Assert.Equal(4096u, rpc.PnioRead.ArgsMaximum);
                Assert.Equal(0xAFF0, rpc.PnioRead.ReadReqHeader.Index);
            }
        }

        [Fact]
        public void ConnectRequestReadsBackItsBlocks()
        {
            Rsi.RsiConnectReq parts = RsiFrameTests.ConnectRequest();
            // The CM body carries the same four blocks as the RSI connect request, so its block
            // length is that request's written size less 12 bytes.
            PnioArLayer body = Body(Size(parts.Write) - 12);
            body.ArReqHeader = parts.PnioArBlockReq;
            body.PnioIoCrBlockReq = parts.PnioIoCrBlockReq;
            body.PnioExpSubmodulesReq = parts.PnioExpSubmodulesReq;
            body.PnioAlarmCrBlockReq = parts.PnioAlarmCrBlockReq;

            PnioConnect connect = Send(Rpc(RpcPacketType.Request, RpcOperation.Connect), body).PnioConnect;

            Assert.Equal("controller", connect.ArReqHeader.CmInitiatorStationName);
            Assert.Equal(2, connect.PnioIoCrBlockReq.Count);
            Assert.Equal(0x8001, connect.PnioIoCrBlockReq[0].FrameId);
            Assert.Equal(2, connect.PnioExpSubmodulesReq[0].Modules[0].Submodules[0].DataDescriptions.Count);
            Assert.Equal(7, connect.PnioAlarmCrBlockReq.LocalAlarmReference);
            // A request frame yields no response-side AR block.
            Assert.Null(connect.PnioArBlockRes);
        }

        [Fact]
        public void ConnectResponseReadsItsStatusAndBlocks()
        {
            // The blocks are laid out by hand: one each of 0x8101, 0x8102 and 0x8103, then the
            // module-diff block from RsiFrameTests. The last word of the 0x8101 body is read as
            // CmResponderUdpRtPort. The third word of the 0x8102 body is read as FrameId, and the
            // third word of the 0x8103 body as MaxAlarmDataLength.
            Bytes blocks = new Bytes()
                .Block(0x8101, new Bytes().U16(1).U32(0xAABBCCDD, 0, 0, 1).U16(1).U8(2, 0, 0, 0, 0, 2).U16(0x8892))
                .Block(0x8102, new Bytes().U16(1, 1, 0x8001))
                .Block(0x8103, new Bytes().U16(1, 3, 200))
                .Raw(RsiFrameTests.ModuleDiff().ToArray());

            PnioConnect connect = Respond(RpcOperation.Connect, 0, blocks).PnioConnect;

            // Status is the first little-endian word Respond writes, here zero.
            Assert.Equal(0u, connect.Status.Status);
            Assert.Equal(0x8892, connect.PnioArBlockRes.CmResponderUdpRtPort);
            Assert.Equal(0x8001, Assert.Single(connect.PnioIoCrBlockRes).FrameId);
            Assert.Equal(200, connect.PnioAlarmCrBlockRes.MaxAlarmDataLength);
            Assert.Equal(0x8103, connect.PnioAlarmCrBlockRes.IodBlockHeader.BlockType);
            Assert.Equal(0x20u, Assert.Single(connect.PnioModuleDiffBlock.Modules).ModuleIdentNumber);
        }

        [Fact]
        public void ReadAndImplicitReadResponsesCarryTheirRecord()
        {
            // The record is a read-response header for index 0xAFF0 with 60 record bytes, followed
            // by the I&M0 block. The same bytes feed both an explicit and an implicit read
            // response.
            Bytes record = new Bytes().Raw(RsiReadResTests.ReadResHeader(0xAFF0, 60).ToArray()).Raw(RecordTests.Im0Block().ToArray());

            PnioRead read = Respond(RpcOperation.Read, 0, record).PnioRead;
            PnioImplicitReadResponse implicitRead = Respond(RpcOperation.ReadImplicit, 0, record).PnioCmImplicitRead;

            Assert.Equal(0xAFF0, read.ReadResHeader.Index);
            // The record data length is the 60 given to the header, and those bytes parse as an
            // I&M0 record.
            Assert.Equal(60, read.RecordData.Length);
            Assert.Equal(0x2A, new Im0Record(read.RecordData, 0, 60).VendorId);
            // The implicit read exposes exactly the I&M0 block bytes as RecordData.
            Assert.Equal(RecordTests.Im0Block().ToArray(), implicitRead.RecordData);
        }

        [Fact]
        public void WriteRequestWithTwoRecordsReadsBack()
        {
            PnioWriteReqHeader first = new PnioWriteReqHeader { Index = 0xAFF1, SubslotNumber = 1, RecordDataLength = 5 };
            PnioWriteReqHeader second = new PnioWriteReqHeader { Index = 0xAFF2, SubslotNumber = 1, RecordDataLength = 2 };
            // The block length is two 64-byte write headers plus their data. The first record's
            // five bytes are counted as eight and the second's two as two: 64 + 8 + 64 + 2 = 138.
            PnioArLayer body = Body(64 + 8 + 64 + 2);
            body.WriteReqHeaders = new Dictionary<PnioWriteReqHeader, byte[]> { { first, new byte[] { 1, 2, 3, 4, 5 } }, { second, new byte[] { 6, 7 } } };

            PnioWrite write = Send(Rpc(RpcPacketType.Request, RpcOperation.Write), body).PnioWrite;

            // Records are compared by position, so the test expects them back in the order they
            // were added.
            List<KeyValuePair<PnioWriteReqHeader, byte[]>> records = new List<KeyValuePair<PnioWriteReqHeader, byte[]>>(write.WriteReqHeaders);
            Assert.Equal(2, records.Count);
            Assert.Equal(0xAFF1, records[0].Key.Index);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, records[0].Value);
            Assert.Equal(new byte[] { 6, 7 }, records[1].Value);
        }

        [Fact]
        public void ReleaseAndControlRequestsReadBack()
        {
            // The release and control bodies each hold one block of PnioControlBlock.Size bytes.
            PnioArLayer release = Body(PnioControlBlock.Size);
            release.ReleaseReq = new PnioReleaseReq { ArUuid = new RpcObjectUuid(RsiFrameTests.ArUuid, Endianity.Big), SessionKey = 2, ControlCommand = 4 };
            PnioArLayer control = Body(PnioControlBlock.Size);
            control.PnioControlReq = new PnioControlReq { SessionKey = 2, ControlCommand = 1 };

            PnioRelease readRelease = Send(Rpc(RpcPacketType.Request, RpcOperation.Release), release).PnioRelease;
            PnioControl readControl = Send(Rpc(RpcPacketType.Request, RpcOperation.Control), control).PnioControl;

            Assert.Equal(RsiFrameTests.ArUuid, readRelease.ReleaseReq.ArUuid.Uuid);
            Assert.Equal(4, readRelease.ReleaseReq.ControlCommand);
            Assert.Equal(1, readControl.PnioControlReq.ControlCommand);
            // A request frame yields no control response.
            Assert.Null(readControl.PnioControlRes);
        }

        [Fact]
        public void AckBuiltWithTheAckLayerEchoesTheCallsActivity()
        {
            RpcDatagram call = Build(Rpc(RpcPacketType.Request, RpcOperation.Connect));
            RpcAckLayer ack = new RpcAckLayer
            {
                Version = 4, PacketType = RpcPacketType.Ack, DataRepresentation = new RpcDataRepresentation(0x10, 0, 0),
                ObjectUuid = new RpcObjectUuid(RsiFrameTests.ArUuid, Endianity.Small), Interface = new RpcObjectUuid(DeviceInterface, Endianity.Small),
                Activity = call.Activity, SequenceNum = 9, OpNum = RpcOperation.Connect
            };
            RpcDatagram rpc = Build(ack);

            Assert.Equal(RpcPacketType.Ack, rpc.PacketType);
            Assert.Equal(9u, rpc.SequenceNum);
            Assert.Equal(DeviceInterface, rpc.Interface.Uuid);
            Assert.Equal(RsiFrameTests.ArUuid, rpc.Activity.Uuid);
            // Indices 40 to 55 are the activity UUID: 8 fixed header bytes, then the 16-byte
            // object and interface UUIDs (8 + 16 + 16 = 40), then the 16 activity bytes.
            for (int i = 40; i < 56; ++i)
                Assert.Equal(call[i], rpc[i]);
            Assert.Equal(0, rpc.FragmentLen);
            // OpNum is Connect, but an ack with no fragment data yields no CM body.
            Assert.Null(rpc.PnioConnect);
        }

        [Fact]
        public void EpmLookupRequestAndResponseRead()
        {
            EpmLayer lookup = new EpmLayer
            {
                InquiryType = 0, Object = new EpmObject(1, new RpcObjectUuid(new byte[16], Endianity.Small)),
                Interface = new EpmInterface(2, new RpcObjectUuid(DeviceInterface, Endianity.Small), 1, 0), VersionOption = 1, Handle = new byte[20], MaxEntries = 1
            };
            Bytes tower = new Bytes().U16Le(4)
                .U16Le(19).U8(0x0D).Raw(new RpcObjectUuid(DeviceInterface, Endianity.Small).GetBytes(Endianity.Small)).U16Le(1).U16Le(2).U16Le(0)
                .U16Le(1).U8(0x07).U16Le(2).U16(102)
                .U16Le(1).U8(0x08).U16Le(2).U16(0x8894)
                .U16Le(1).U8(0x09).U16Le(4).U8(127, 0, 0, 2);
            RpcLayer response = Rpc(RpcPacketType.Response, RpcOperation.Read, interfaceUuid: EpmInterface);
            // The response body is 20 zero bytes, the words 1, 1, 0, 1, 16 zero bytes and the word
            // 3. Next come the words 0 and 4 ahead of the four-byte "plc1", then the tower length
            // twice ahead of the tower, then four trailing zero bytes.
            response.FragmentData = new Bytes().Zeros(20).U32Le(1, 1, 0, 1)
                .Zeros(16).U32Le(3).U32Le(0, 4).Text("plc1").U32Le((uint)tower.Count, (uint)tower.Count).Raw(tower.ToArray()).Zeros(4).ToArray();

            EpmReq request = Send(Rpc(RpcPacketType.Request, RpcOperation.Read, interfaceUuid: EpmInterface), lookup).Epm.EpmReq;
            EpmRes lookupResponse = Send(response, null).Epm.EpmRes;

            Assert.Equal(DeviceInterface, request.Interface.Interface.Uuid);
            Assert.Equal(1u, request.MaxEntries);
            EpmEntry entry = Assert.Single(lookupResponse.Entries);
            Assert.Equal("plc1", entry.Annotation);
            Assert.Equal(4, entry.Floors.Count);
            Assert.Equal(DeviceInterface, entry.Floors[0].Uuid.Uuid);
            Assert.Equal(2, entry.Floors[1].RhsLength);
            Assert.Equal("127.0.0.2", entry.Floors[3].IpAddress.ToString());
            // The target port is the big-endian 0x8894 on the third floor of the tower.
            Assert.Equal(0x8894, lookupResponse.TargetUdpPort);
        }

        [Fact]
        public void FragmentPastTheFrameOrAnotherOperationGivesNoBody()
        {
            PnioArLayer body = Body(64);
            body.ReadReqHeader = RsiFrameTests.ReadHeader();
            RpcLayer tooLong = Rpc(RpcPacketType.Request, RpcOperation.Read);
            // 0x2000 bytes reaches far past the frame, which has no body at all, so neither a
            // payload nor a Read body can be read.
            tooLong.FragmentLength = 0x2000;

            RpcDatagram read = Send(Rpc(RpcPacketType.Request, RpcOperation.Read), body);
            RpcDatagram truncated = Build(tooLong);

            // The well-formed Read frame exposes no Write, Connect or Control body; a body is
            // offered only under its own operation.
            Assert.Null(read.PnioWrite);
            Assert.Null(read.PnioConnect);
            Assert.Null(read.PnioControl);
            Assert.Null(truncated.Payload);
            Assert.Null(truncated.PnioRead);
        }

    }
}
