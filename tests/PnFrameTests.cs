/*
 * Builds or hand-lays PROFINET real-time frames and reads them back through the Pn view of a
 * parsed Ethernet frame. The cases are DCP identify and set, PTCP delay frames, cyclic data,
 * alarms, a merged payload layer and an unknown frame id. Ethernet, Device and both Read overloads
 * are also used by DcpTests. Read(Packet) parses a built packet's buffer afresh, so the assertions
 * check the reader and not the objects handed to the builder. Each typed view answers only for its
 * own frame ids and is null otherwise.
 */
using System;
using System.Text;
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.Pn;
using PcapDotNet.Packets.Pnio;
using PcapDotNet.Packets.PnDcp;
using Xunit;

namespace PcapDotNet.Packets.Tests
{
    /// <summary>PROFINET real-time frames read back through <c>new Packet(...).Ethernet.Pn</c>.</summary>
    public class PnFrameTests
    {
        internal static readonly MacAddress Device = new MacAddress("02:00:00:00:00:02");

        internal static EthernetLayer Ethernet()
        {
            return new EthernetLayer { Source = new MacAddress("02:00:00:00:00:01"), Destination = Device };
        }

        internal static PnDatagram Read(Packet packet)
        {
            return new Packet(packet.Buffer, packet.Timestamp, DataLinkKind.Ethernet).Ethernet.Pn;
        }

        /// <summary>A frame laid out by hand: Ethernet header with EtherType 0x8892, then the frame id and the rest.</summary>
        internal static PnDatagram Read(int frameId, Bytes rest)
        {
            // The layout is destination Device, source 02:00:00:00:00:01, EtherType 0x8892, then
            // the frame id as a 16-bit field, so rest begins at byte 16 = 6 + 6 + 2 + 2.
            byte[] frame = new Bytes().U8(2, 0, 0, 0, 0, 2).U8(2, 0, 0, 0, 0, 1).U16(0x8892).U16(frameId).Raw(rest.ToArray()).ToArray();
            return new Packet(frame, DateTime.Now, DataLinkKind.Ethernet).Ethernet.Pn;
        }

        [Fact]
        public void DcpIdentifyResponseReadsItsBlocks()
        {
            // Each block is option, suboption, and a length counting the 2-byte block info plus
            // the value. For the name, 7 = 2 + 'plc-1', and one zero byte outside that length puts
            // the next block at an even offset (4 + 7 + 1 = 12). For the IP block, 14 = 2 +
            // address, mask and gateway; for the device id block, 6 = 2 + vendor 0x002A and device
            // 0x0401.
            Bytes blocks = new Bytes()
                .U8(2, 2).U16(7).U16(0).Text("plc-1").U8(0)
                .U8(1, 2).U16(14).U16(1).U8(192, 0, 2, 10).U8(255, 255, 255, 0).U8(192, 0, 2, 1)
                .U8(2, 3).U16(6).U16(0).U16(0x002A, 0x0401);
            PnDatagram pn = Read(0xFEFF, new Bytes().U8(5, 1).U32(0x1234).U16(0).U16(blocks.Count).Raw(blocks.ToArray()));

            PnDcpDatagram dcp = pn.DcpIdentRes;

            Assert.Equal(PnioFrameId.DcpIdentifyResponse, pn.FrameId);
            Assert.Equal(0x1234u, dcp.Xid);
            Assert.Equal("plc-1", dcp.BlockNameOfStation.NameOfStation);
            Assert.Equal("192.0.2.10", dcp.BlockIpParameter.IpAddress.ToString());
            Assert.Equal("192.0.2.1", dcp.BlockIpParameter.StandardGateway.ToString());
            Assert.Equal(0x0401, dcp.BlockDeviceId.DeviceId);
            Assert.Null(pn.DcpIdentReq);
        }

        [Fact]
        public void DcpSetRequestBuiltWithTheLayerReadsBack()
        {
            byte[] name = Encoding.ASCII.GetBytes("io-device");
            // DcpDataLength 22 is the reset block's 4-byte head plus 2 bytes of data (6), plus the
            // name block's 4-byte head and 11 bytes (block info 2 + 9 letters of 'io-device')
            // rounded up to 16.
            Packet packet = new PacketBuilder(Ethernet(), new PnLayer { FrameId = PnioFrameId.DcpGetSet },
                new PnDcpLayer
                {
                    ServiceId = DcpServiceId.Set,
                    Xid = 7,
                    DcpDataLength = 22,
                    DcpBlockResetFactorySettings = new PnDcpBlockResetFactorySettings(DcpOption.Control, DcpControlSuboption.FactoryReset, 2, 0x0002),
                    DcpBlockNameOfStation = new PnDcpBlockNameOfStation(DcpOption.DeviceProperties, DcpDevicePropsSuboption.NameOfStation, 11, 1, name, true)
                }).Build(DateTime.Now);

            PnDcpDatagram dcp = Read(packet).DcpGetSet;

            Assert.Equal((byte)DcpServiceId.Set, dcp.ServiceId);
            Assert.Equal(DcpServiceType.Request, dcp.ServiceType);
            Assert.Equal(1, dcp.BlockNameOfStation.BlockInfo);
            Assert.Equal("io-device", dcp.BlockNameOfStation.NameOfStation);
            Assert.Equal(0x0002, dcp.BlockFactoryReset.Data);
        }

        [Fact]
        public void PtcpDelayFramesReadTheirTlvs()
        {
            // A 20-byte PTCP header: 12 zero bytes, sequence id 5 at offset 12, two zero bytes,
            // then Delay1ns 100 at offset 16. The delay parameter TLV has type 6 above its 9-bit
            // length 6, the size of the port MAC.
            Bytes header = new Bytes().Zeros(12).U16(5).Zeros(2).U32(100);
            Bytes delayParameter = new Bytes().U16(6 << 9 | 6).U8(2, 0, 0, 0, 0, 1);

            PnDatagram request = Read(0xFF40, new Bytes().Raw(header.ToArray()).Raw(delayParameter.ToArray()).U16(0));
            // The port parameter TLV (type 8, length 10) holds two zero bytes and two 32-bit
            // values, the second being T3PortRxDelay 12. The port time TLV (type 9, length 6)
            // holds two zero bytes and T2TimeStamp 13. U16(0) ends each TLV list.
            PnDatagram response = Read(0xFF41, new Bytes().Raw(header.ToArray()).Raw(delayParameter.ToArray())
                .U16(8 << 9 | 10).Zeros(2).U32(11, 12).U16(9 << 9 | 6).Zeros(2).U32(13).U16(0));
            PnDatagram followUp = Read(0xFF42, new Bytes().Raw(header.ToArray()).Raw(delayParameter.ToArray()).U16(0));

            Assert.Equal(5, request.DelayReq.Header.SequenceId);
            Assert.Equal("02:00:00:00:00:01", request.DelayReq.DelayParameter.PortMacAddress.ToString());
            Assert.Equal(100u, response.DelayRes.Header.Delay1ns);
            Assert.Equal(12u, response.DelayRes.PortParameter.T3PortRxDelay);
            Assert.Equal(13u, response.DelayRes.PortTime.T2TimeStamp);
            Assert.Equal(5, followUp.DelayFuRes.Header.SequenceId);
            // Request and follow-up carry identical bytes, so only the frame id decides which view
            // is filled.
            Assert.Null(followUp.DelayReq);
        }

        [Fact]
        public void CyclicDataBuiltWithTheLayerReadsBack()
        {
            // Data status 0x35 sets bits 0, 2, 4 and 5, so DataValid (bit 2) and ProviderState
            // (bit 4) read true and Redundancy (bit 1) reads false. The whole array, end bytes
            // included, comes back as UserData.
            Packet packet = new PacketBuilder(Ethernet(), new PnioCyclicLayer
            {
                FrameId = 0x8001,
                CyclicDataArray = new byte[] { 0x80, 0x12, 0x34, 0x80 },
                CycleCounter = 0x0420,
                DataStatus = new PnioCyclicDataStatus(0x35),
                TransferStatus = 0
            }).Build(DateTime.Now);

            PnioCyclicDatagram cyclic = Read(packet).Cyclic;

            Assert.Equal(new byte[] { 0x80, 0x12, 0x34, 0x80 }, cyclic.CyclicData.UserData);
            Assert.Equal(0x0420, cyclic.CycleCounter);
            Assert.True(cyclic.DataStatus.DataValid);
            Assert.True(cyclic.DataStatus.ProviderState);
            Assert.False(cyclic.DataStatus.Redundancy);
        }

        [Fact]
        public void AlarmNotificationAndAcknowledgementRead()
        {
            // Endpoints 1 and 2, PDU type 0x11, add flags 0, sequence numbers 1 and 0, and
            // VarPartLen 26 = 4 bytes of block type and length + 22. The 22 cover version 2, alarm
            // type 2, API 4, slot and subslot 4, two ident numbers 8 and the specifier 2.
            PnDatagram notification = Read(0xFC01, new Bytes().U16(1, 2).U8(0x11, 0).U16(1, 0, 26)
                .U16(0x0001, 22).U8(1, 0).U16(1).U32(0).U16(1, 1).U32(0x10, 0x20).U16(0x0801));
            PnioAlarmDatagram alarmAck = new PnioAlarmDatagram
            {
                AlarmDstEndpoint = 2,
                AlarmSrcEndpoint = 1,
                PduType = new PnioPduType(0x11),
                AddFlags = new PnioAddFlags(0),
                SendSeqNum = 1,
                AlarmAckLow = new PnioAlarmAckPdu
                {
                    BlockHeader = new PnioCm.IodBlockHeader(0x8002, 18, 1, 0),
                    AlarmType = 1,
                    SlotNumber = 1,
                    SubslotNumber = 1,
                    AlarmSpecifier = 0x0801,
                    Status = new PnioStatus(0xDE810000)
                }
            };
            Packet ack = new PacketBuilder(Ethernet(), new PnLayer { FrameId = PnioFrameId.AlarmLow }, new PnioAlarmLayer { Alarm = alarmAck }).Build(DateTime.Now);
            PnioAlarmDatagram alarmError = new PnioAlarmDatagram { PduType = new PnioPduType(0x14), AddFlags = new PnioAddFlags(0), VarPartLen = 4, Status = new PnioStatus(0xCF810000) };
            Packet error = new PacketBuilder(Ethernet(), new PnLayer { FrameId = PnioFrameId.AlarmLow }, new PnioAlarmLayer { Alarm = alarmError }).Build(DateTime.Now);

            PnioAlarmDatagram alarm = notification.Alarm;
            Assert.Equal(1, alarm.PduType.Type);
            Assert.Equal(0x0001, alarm.AlarmData.BlockHeader.BlockType);
            Assert.Equal(0x20u, alarm.AlarmData.SubmoduleIdentNumber);
            Assert.Equal(0x0801, alarm.AlarmData.AlarmSpecifier);
            PnioAlarmDatagram readAck = Read(ack).Alarm;
            // alarmAck never set VarPartLen; the 22 read back is 4 + the ack block's length 18,
            // filled in when the frame was built.
            Assert.Equal(22, readAck.VarPartLen);
            Assert.Null(readAck.AlarmData);
            Assert.Equal(0x0801, readAck.AlarmAckLow.AlarmSpecifier);
            // ErrorDecode 0x81 is the second byte of 0xDE810000, and ErrorCode below is the first
            // byte, 0xCF of 0xCF810000.
            Assert.Equal(0x81, readAck.AlarmAckLow.Status.ErrorDecode);
            // After the Ethernet header and frame id come 12 bytes of alarm header and the error
            // PDU's 4-byte status.
            Assert.Equal(14 + 2 + 16, error.Length);
            Assert.Equal(0xCF, Read(error).Alarm.Status.ErrorCode);
            // With this top-level status the ack grows to 12 + 22 + 4 = 38, even though its block
            // already holds a status of its own.
            alarmAck.Status = alarmError.Status;
            Assert.Equal(14 + 2 + 38, new PacketBuilder(Ethernet(), new PnLayer { FrameId = PnioFrameId.AlarmLow }, new PnioAlarmLayer { Alarm = alarmAck }).Build(DateTime.Now).Length);
        }

        [Fact]
        public void MergedPayloadLayerTakesJustItsPayload()
        {
            // Only the payload follows the Ethernet header, with no frame id, so the frame is 14 +
            // 3 bytes and payload byte 3 lands at index 16.
            Packet packet = new PacketBuilder(Ethernet(), new PnioCm.PnioMergedPacketLayer { Payload = new byte[] { 1, 2, 3 } }).Build(DateTime.Now);

            Assert.Equal(14 + 3, packet.Length);
            Assert.Equal(3, packet.Buffer[16]);
        }

        [Fact]
        public void UnknownFrameIdGivesNoViews()
        {
            // 0xFEFC belongs to no view, so every view is null despite 40 bytes of data; a frame
            // with the LLDP EtherType gives no Pn datagram at all.
            PnDatagram pn = Read(0xFEFC, new Bytes().Zeros(40));

            Assert.Null(pn.Cyclic);
            Assert.Null(pn.DcpIdentReq);
            Assert.Null(pn.DcpGetSet);
            Assert.Null(pn.DelayRes);
            Assert.Null(pn.Alarm);
            Assert.Null(pn.Rsi);
            Assert.Null(new Packet(new Bytes().Zeros(12).U16(0x88CC).Zeros(4).ToArray(), DateTime.Now, DataLinkKind.Ethernet).Ethernet.Pn);
        }
    }
}
