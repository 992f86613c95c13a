/*
 * Checks DCP frames three ways. An identify-all request built by PacketBuilder must equal
 * hand-laid wire bytes, a name-filtered identify request must read its name back, and a hand-laid
 * get response must yield its MAC address block.
 */
using System;
using System.Text;
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.Pn;
using PcapDotNet.Packets.PnDcp;
using Xunit;

namespace PcapDotNet.Packets.Tests
{
    public class DcpTests
    {
        [Fact]
        public void IdentifyAllRequestHasTheWireBytes()
        {
            Packet packet = new PacketBuilder(
                new EthernetLayer { Source = new MacAddress("02:00:00:00:00:01"), Destination = new MacAddress("01:0e:cf:00:00:00") },
                new PnLayer { FrameId = PnioFrameId.DcpIdentifyRequest },
                new PnDcpLayer { Xid = 0x01020304, ResponseDelay = 1, DcpDataLength = 4, DcpBlockAll = new PnDcpBlockAll(DcpOption.All, DcpSuboption.All, 0) })
                .Build(DateTime.Now);

            // The expected bytes are: destination MAC, source MAC, EtherType 0x8892 and frame id
            // 0xFEFE, then service id 5, type 0, the Xid, delay 1 and data length 4, and the
            // all/all block with a zero length. At 30 bytes the expected frame has no padding up
            // to the Ethernet minimum.
            byte[] expected = new Bytes()
                .U8(0x01, 0x0e, 0xcf, 0, 0, 0).U8(2, 0, 0, 0, 0, 1).U16(0x8892)
                .U16(0xFEFE)
                .U8(5, 0).U32(0x01020304).U16(1, 4)
                .U8(0xFF, 0xFF).U16(0)
                .ToArray();
            Assert.Equal(expected, packet.Buffer);
        }

        [Fact]
        public void IdentifyRequestFilteredByNameReadsBack()
        {
            // DcpDataLength 16 is the 4-byte block head plus the 11 name bytes, rounded up to an
            // even count; the block length 11 counts the name alone.
            Packet packet = new PacketBuilder(PnFrameTests.Ethernet(), new PnLayer { FrameId = PnioFrameId.DcpIdentifyRequest },
                new PnDcpLayer
                {
                    DcpDataLength = 16,
                    DcpBlockNameOfStation = new PnDcpBlockNameOfStation(DcpOption.DeviceProperties, DcpDevicePropsSuboption.NameOfStation, 11, 0, Encoding.ASCII.GetBytes("press-line2"), false)
                }).Build(DateTime.Now);

            Assert.Equal("press-line2", PnFrameTests.Read(packet).DcpIdentReq.BlockNameOfStation.NameOfStation);
        }

        [Fact]
        public void GetResponseReadsTheMacAddressAfterTheBlockInfo()
        {
            Bytes block = new Bytes().U8(1, 1).U16(8).U16(0).U8(2, 0xaa, 0xbb, 0xcc, 0xdd, 0xee);

            PnDcpDatagram dcp = PnFrameTests.Read(0xFEFD, new Bytes().U8(3, 1).U32(1).U16(0).U16(block.Count).Raw(block.ToArray())).DcpGetSet;

            Assert.Equal("02:aa:bb:cc:dd:ee", dcp.BlockMacAddress.MacAddress.ToString());
        }
    }
}
