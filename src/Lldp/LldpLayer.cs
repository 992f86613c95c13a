/*
 * Builds an LLDP payload for sending. Callers set any of the TLV properties, call UpdateLength so
 * Length covers them, and then Write emits each set TLV in a fixed order followed by a zero End
 * TLV. Unset properties are left out. PreviousLayerEtherType gives the Ethernet layer the LLDP
 * EtherType.
 */
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.Lldp
{
    public class LldpLayer : Layer, IEthernetNextLayer
    {
        /// <summary>
        /// Byte count cached by UpdateLength; it stays 0, or out of date, until UpdateLength runs
        /// after the properties change.
        /// </summary>
        private int length;

        public EthernetType PreviousLayerEtherType
        {
            get
            {
                return EthernetType.Lldp;
            }
        }

        public LldpChassisSubtype ChassisIdSubtype { get; set; } 
        
        public LldpPortSubtype PortIdSubtype { get; set; } 
       
        public LldpTimeToLive TimeToLive { get; set; }

        public LldpPortDescription PortDescription { get; set; }

        public LldpSystemName SystemName { get; set; }

        public LldpSystemDescription SystemDescription { get; set; }

        public LldpCapabilities Capabilities { get; set; }

        public LldpManagementAddress ManagementAddress { get; set; }

        public LldpProfinetMeasuredDelay ProfinetMeasuredDelay { get; set; }

        public LldpProfinetPortStatus ProfinetPortStatus { get; set; }

        public LldpProfinetChassisMac ProfinetChassisMac { get; set; }

        public LldpIeeeMacPhyConfiguration IeeeMacPhyConfiguration { get; set; }
        public LldpIeeeMaximumFrameSize IeeeMaximumFrameSize { get; set; }

        /// <summary>
        /// Each set TLV adds its header length plus the 2 header bytes; e.g. a chassis id of length
        /// 7 and a time-to-live of length 2 give 9 + 4 + 2 = 15 bytes including the End TLV. The
        /// sum is taken from each TLV's header, so the headers must match what each TLV's Write
        /// emits.
        /// </summary>
        public void UpdateLength()
        {
            //Sum up the lengths of the set properties, their lengths need to already be calculated
            length = 0;

            if (ChassisIdSubtype != null) length += ChassisIdSubtype.TlvHeader.Length + 2;
            if (PortIdSubtype != null) length += PortIdSubtype.TlvHeader.Length + 2;
            if (TimeToLive != null) length += TimeToLive.TlvHeader.Length + 2;
            if (PortDescription != null) length += PortDescription.TlvHeader.Length + 2;
            if (SystemName != null) length += SystemName.TlvHeader.Length + 2;
            if (SystemDescription != null) length += SystemDescription.TlvHeader.Length + 2;
            if (Capabilities != null) length += Capabilities.TlvHeader.Length + 2;
            if (ManagementAddress != null) length += ManagementAddress.TlvHeader.Length + 2;
            if (ProfinetMeasuredDelay != null) length += ProfinetMeasuredDelay.TlvHeader.Length + 2;
            if (ProfinetPortStatus != null) length += ProfinetPortStatus.TlvHeader.Length + 2;
            if (ProfinetChassisMac != null) length += ProfinetChassisMac.TlvHeader.Length + 2;
            if (IeeeMacPhyConfiguration != null) length += IeeeMacPhyConfiguration.TlvHeader.Length + 2;
            if (IeeeMaximumFrameSize != null) length += IeeeMaximumFrameSize.TlvHeader.Length + 2;

            length += 2; //for the "END" tlv

        }


        /// <summary>
        /// Writes the TLVs in the same order UpdateLength counts them; each Write advances offset
        /// past its own bytes, so the End TLV lands right after the last TLV written.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            if (ChassisIdSubtype != null)
                ChassisIdSubtype.Write(buffer, ref offset);
            if (PortIdSubtype != null)
                PortIdSubtype.Write(buffer, ref offset);
            if (TimeToLive != null)
                TimeToLive.Write(buffer, ref offset);
            if (PortDescription != null)
                PortDescription.Write(buffer, ref offset);
            if (SystemName != null)
                SystemName.Write(buffer, ref offset);
            if (SystemDescription != null)
                SystemDescription.Write(buffer, ref offset);
            if (Capabilities != null)
                Capabilities.Write(buffer, ref offset);
            if (ManagementAddress != null)
                ManagementAddress.Write(buffer, ref offset);
            if (ProfinetMeasuredDelay != null)
                ProfinetMeasuredDelay.Write(buffer, ref offset);
            if (ProfinetPortStatus != null)
                ProfinetPortStatus.Write(buffer, ref offset);
            if (ProfinetChassisMac != null)
                ProfinetChassisMac.Write(buffer, ref offset);
            if (IeeeMacPhyConfiguration != null)
                IeeeMacPhyConfiguration.Write(buffer, ref offset);
            if (IeeeMaximumFrameSize != null)
                IeeeMaximumFrameSize.Write(buffer, ref offset);

            //Write the "END" tlv
            buffer.Write(offset, (ushort)0, Endianity.Big);

        }

        public override int Length
        {
            get { return length; }
        }

        /// <summary>
        /// Equality is by reference only, so two layers holding identical TLVs compare unequal.
        /// </summary>
        public override bool Equals(Layer other)
        {
            return ReferenceEquals(this, other);
        }

        public override DataLinkKind? DataLink
        {
            get { return DataLinkKind.Ethernet; }
        }

        /// <summary>
        /// No default destination MAC is supplied to the Ethernet layer.
        /// </summary>
        public MacAddress? PreviousLayerDefaultDestination
        {
            get { return null; }
        }
    }
}
