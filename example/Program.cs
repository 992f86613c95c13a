/*
 * Builds two Ethernet frames with the packet builder and prints each frame's bytes. It then parses
 * the LLDP frame's bytes again as Ethernet and prints the fields read back, so any difference from
 * the values set here shows a mismatch between writing and parsing.
 */
using System;
using PcapDotNet.Packets;
using PcapDotNet.Packets.Ethernet;
using PcapDotNet.Packets.Lldp;
using PcapDotNet.Packets.Pn;
using PcapDotNet.Packets.PnDcp;

namespace Example
{
    /// <summary>
    /// Builds a DCP Identify-All request and an LLDP frame, prints their bytes and reads the LLDP frame back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            MacAddress source = new MacAddress("02:00:00:00:00:01");

            // The layers are stacked in order: Ethernet, PN, then PN-DCP. DcpDataLength is given
            // by hand rather than computed from the block.
            Packet identify = new PacketBuilder(
                new EthernetLayer { Source = source, Destination = new MacAddress("01:0e:cf:00:00:00") },
                new PnLayer { FrameId = PnioFrameId.DcpIdentifyRequest },
                new PnDcpLayer { Xid = 1, ResponseDelay = 1, DcpDataLength = 4, DcpBlockAll = new PnDcpBlockAll(DcpOption.All, DcpSuboption.All, 0) })
                .Build(DateTime.Now);
            // BitConverter.ToString prints each byte as two hex digits, separated by hyphens.
            Console.WriteLine("DCP Identify-All request: " + BitConverter.ToString(identify.Buffer));

            LldpLayer lldp = new LldpLayer
            {
                ChassisIdSubtype = new LldpChassisSubtype(7, "example-device"),
                PortIdSubtype = new LldpPortSubtype(7, "port-001"),
                TimeToLive = new LldpTimeToLive(20),
                SystemName = new LldpSystemName("example-system")
            };
            // Called once every TLV is assigned and before the layer is handed to the builder.
            lldp.UpdateLength();
            Packet lldpFrame = new PacketBuilder(
                new EthernetLayer { Source = source, Destination = new MacAddress("01:80:c2:00:00:0e") }, lldp)
                .Build(DateTime.Now);
            Console.WriteLine("LLDP frame: " + BitConverter.ToString(lldpFrame.Buffer));

            // A new Packet is built from the frame's bytes and timestamp with an Ethernet link
            // type, so the values printed below come from parsing and not from the layer objects
            // above.
            LldpDatagram read = new Packet(lldpFrame.Buffer, lldpFrame.Timestamp, DataLinkKind.Ethernet).Ethernet.Lldp;
            Console.WriteLine("Chassis id:   " + read.ChassisIdSubtype.ChassisId);
            Console.WriteLine("Port id:      " + read.PortIdSubtype.PortId);
            Console.WriteLine("Time to live: " + read.TimeToLive.TimeToLive);
            Console.WriteLine("System name:  " + read.SystemName.SystemName);
        }
    }
}
