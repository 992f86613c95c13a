/*
 * Checks LLDP reading. A frame built from every supported TLV must read each one back, a TLV that
 * claims more bytes than remain must end the parse, and organization-specific TLVs must be told
 * apart by organization code and subtype. Read puts hand-made TLV bytes behind an Ethernet header
 * addressed to 01:80:c2:00:00:0e with EtherType 0x88CC.
 */
using System;
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.Lldp;
using Xunit;

namespace PcapDotNet.Packets.Tests
{
    public class LldpTests
    {
        private static LldpDatagram Read(byte[] lldp)
        {
            Bytes frame = new Bytes().U8(1, 0x80, 0xc2, 0, 0, 0x0e, 2, 0, 0, 0, 0, 1).U16(0x88CC).Raw(lldp);
            return new Packet(frame.ToArray(), DateTime.Now, DataLinkKind.Ethernet).Ethernet.Lldp;
        }

        [Fact]
        public void BuiltFrameReadsBackItsTlvs()
        {
            LldpLayer layer = new LldpLayer
            {
                ChassisIdSubtype = new LldpChassisSubtype(7, "zähler-3"),
                PortIdSubtype = new LldpPortSubtype(7, "port-001.device-a"),
                TimeToLive = new LldpTimeToLive(20),
                PortDescription = new LldpPortDescription("Port 1"),
                SystemName = new LldpSystemName("plc"),
                SystemDescription = new LldpSystemDescription("controller"),
                ManagementAddress = new LldpManagementAddress(5, 1, "192.0.2.7", 2, 1, 6, new byte[] { 0x2b, 6, 1, 4, 1, 0x81 }),
                ProfinetPortStatus = new LldpProfinetPortStatus(0, 3),
                ProfinetChassisMac = new LldpProfinetChassisMac("02:00:00:00:00:07")
            };
            // Runs after every TLV is assigned and before PacketBuilder sizes the frame.
            layer.UpdateLength();
            Packet packet = new PacketBuilder(
                new EthernetLayer { Source = new MacAddress("02:00:00:00:00:07"), Destination = new MacAddress("01:80:c2:00:00:0e") }, layer)
                .Build(DateTime.Now);

            EthernetDatagram ethernet = new Packet(packet.Buffer, packet.Timestamp, DataLinkKind.Ethernet).Ethernet;
            Assert.Equal(EthernetType.Lldp, ethernet.EtherType);
            Assert.Equal("02:00:00:00:00:07", ethernet.Source.ToString());
            LldpDatagram lldp = ethernet.Lldp;
            Assert.Equal("zähler-3", lldp.ChassisIdSubtype.ChassisId);
            Assert.Equal(7, lldp.ChassisIdSubtype.ChassisIdSubtype);
            Assert.Equal("port-001.device-a", lldp.PortIdSubtype.PortId);
            Assert.Equal(20, lldp.TimeToLive.TimeToLive);
            Assert.Equal("Port 1", lldp.PortDescription.Description);
            Assert.Equal("plc", lldp.SystemName.SystemName);
            Assert.Equal("controller", lldp.SystemDescription.Description);
            Assert.Equal("192.0.2.7", lldp.ManagementAddress.ManagementAddress.ToString());
            Assert.Equal(new byte[] { 0x2b, 6, 1, 4, 1, 0x81 }, lldp.ManagementAddress.ObjectIdentifier);
            Assert.Equal(3, lldp.ProfinetPortStatus.RtClass3PortStatus);
            Assert.Equal(new MacAddress("02:00:00:00:00:07"), lldp.ProfinetChassisMac.ChassisMac);
            // No maximum-frame-size TLV was set, so its property is null rather than an empty
            // object.
            Assert.Null(lldp.IeeeMaximumFrameSize);
        }

        [Fact]
        public void TruncatedTlvStopsTheParse()
        {
            // Chassis id TLV (type 1, length 4), then a system name TLV (type 5) that claims 10 bytes but has 3.
            LldpDatagram lldp = Read(new Bytes().U16(1 << 9 | 4).U8(7).Text("abc").U16(5 << 9 | 10).Text("plc").ToArray());

            Assert.Equal("abc", lldp.ChassisIdSubtype.ChassisId);
            // The chassis id read before the bad TLV is kept, while the truncated name is dropped
            // rather than read short.
            Assert.Null(lldp.SystemName);
        }

        [Fact]
        public void OrganizationSpecificTlvsAreDispatchedByCodeAndSubtype()
        {
            // The management TLV has length 14: address-string length 7 (subtype 6 plus six MAC
            // bytes), interface subtype 2, interface number 3 in 32 bits, and OID length 0, which
            // gives the empty ObjectIdentifier. Type 127 TLVs carry a 3-byte organization code and
            // a subtype before the value, so 6 = 3 + 1 + 2 and 8 = 3 + 1 + 4. The TLV with the
            // unknown code must be skipped without losing the others, and U16(0) is the closing
            // type 0, length 0 TLV.
            LldpDatagram lldp = Read(new Bytes()
                .U16(8 << 9 | 14).U8(7, 6).U8(2, 0, 0, 0, 0, 7).U8(2).U32(3).U8(0)      // management address: a MAC
                .U16(127 << 9 | 6).U8(0x00, 0x12, 0x0F, 4).U16(1518)       // IEEE 802.3 maximum frame size
                .U16(127 << 9 | 8).U8(0x00, 0x0e, 0xcf, 2).U16(0, 3)       // PROFINET port status
                .U16(127 << 9 | 8).U8(0x00, 0x99, 0x99, 2).U16(0, 1)       // another organization: ignored
                .U16(0).ToArray());

            Assert.Equal(1518, lldp.IeeeMaximumFrameSize.MaxFrameSize);
            Assert.Equal(3u, lldp.ManagementAddress.InterfaceNumber);
            Assert.Empty(lldp.ManagementAddress.ObjectIdentifier);
            Assert.Equal(3, lldp.ProfinetPortStatus.RtClass3PortStatus);
        }
    }
}
