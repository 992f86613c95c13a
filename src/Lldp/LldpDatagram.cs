/*
 * Parses an LLDP payload once, at construction, into typed TLV objects exposed as properties.
 * ParseBlocks walks the TLVs in order, copies each complete TLV (header included) into its own
 * array and hands it to the matching class, which reads the header again from index 0 of that
 * copy. Organization-specific TLVs go through ParseOrganizationSpecific, which reads the
 * three-byte organization code and passes the TLV to the Profinet or IEEE dispatcher; that
 * dispatcher picks a class by the subtype byte. Properties whose TLV is absent, of an unhandled
 * kind or truncated stay null.
 */
using PcapDotNet.Packets.PnPtcp;
using System;
using System.Linq;

namespace PcapDotNet.Packets.Lldp
{
    /// <summary>
    /// LLDP datagram, read as a sequence of TLVs (2 bytes type and length header followed by the value).
    /// Organization specific TLVs (type 127) are dispatched by their organization code and subtype.
    /// </summary>
    public sealed class LldpDatagram : Datagram
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LldpDatagram"/> class.
        /// </summary>
        /// <param name="buffer">The buffer containing the LLDP datagram.</param>
        /// <param name="offset">The offset in the buffer where the LLDP datagram starts.</param>
        /// <param name="length">The length of the LLDP datagram in the buffer.</param>
        internal LldpDatagram(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            // Parsing runs inside the constructor and the setters are private, so every property
            // is fixed once the datagram exists.
            ParseBlocks();
        }

        public LldpChassisSubtype ChassisIdSubtype { get; private set; }

        public LldpPortSubtype PortIdSubtype { get; private set; }

        public LldpTimeToLive TimeToLive { get; private set; }

        public LldpPortDescription PortDescription { get; private set; }

        public LldpSystemName SystemName { get; private set; }

        public LldpSystemDescription SystemDescription { get; private set; }

        public LldpManagementAddress ManagementAddress { get; private set; }

        public LldpProfinetMeasuredDelay ProfinetMeasuredDelay { get; private set; }

        public LldpProfinetPortStatus ProfinetPortStatus { get; private set; }

        public LldpProfinetChassisMac ProfinetChassisMac { get; private set; }

        public LldpIeeeMacPhyConfiguration IeeeMacPhyConfiguration { get; private set; }

        public LldpIeeeMaximumFrameSize IeeeMaximumFrameSize { get; private set; }

        private void ParseBlocks()
        {
            int bytesCount;
            // Each continue in the body comes after bytesCount is assigned, so the increment
            // always moves past a whole TLV; the breaks leave the loop before the increment is
            // reached.
            for (int offset = 0; offset < Length; offset += bytesCount)
            {
                //2 bytes TLV header
                if (Length - offset < 2)
                    break;
                ushort tlvHeaderValue = ReadUShort(offset, Endianity.Big);
                PnPtcpTlvHeader tlvHeader = new PnPtcpTlvHeader(tlvHeaderValue);
                // The header's Length counts only the value, so the 2 header bytes are added; e.g.
                // a header length of 7 gives a 9-byte TLV, and the next TLV starts 9 bytes later.
                bytesCount = tlvHeader.Length + 2;

                // An all-zero header still advances by 2 bytes, so parsing carries on past it
                // instead of stopping, and trailing zero bytes are stepped over two at a time.
                if (tlvHeaderValue == 0)
                    continue;

                // A TLV whose declared length runs past the datagram ends parsing; TLVs already
                // parsed keep their values and nothing after it is read.
                if (bytesCount > Length - offset)
                    break;

                // The copy holds header and value together, so each TLV class finds its own header
                // at index 0 and its value from index 2.
                byte[] tlvBytes = ReadBytes(offset, bytesCount);
                TlvType type = (TlvType)tlvHeader.Type;
                // When a type appears more than once, the later TLV replaces the property set by
                // the earlier one.
                switch (type)
                {
                    case TlvType.End:
                        continue;
                    // Capabilities TLVs are stepped over by their length and set no property here.
                    case TlvType.Capabilities:
                        continue;
                    case TlvType.ChassisId:
                        ChassisIdSubtype = new LldpChassisSubtype(tlvBytes, 0, tlvBytes.Length);
                        break;
                    case TlvType.PortId:
                        PortIdSubtype = new LldpPortSubtype(tlvBytes, 0, tlvBytes.Length);
                        break;
                    case TlvType.TimeToLive:
                        TimeToLive = new LldpTimeToLive(tlvBytes, 0, tlvBytes.Length);
                        break;
                    case TlvType.PortDescription:
                        PortDescription = new LldpPortDescription(tlvBytes, 0, tlvBytes.Length);
                        break;
                    case TlvType.SystemName:
                        SystemName = new LldpSystemName(tlvBytes, 0, tlvBytes.Length);
                        break;
                    case TlvType.SystemDescription:
                        SystemDescription = new LldpSystemDescription(tlvBytes, 0, tlvBytes.Length);
                        break;
                    case TlvType.ManagementAddress:
                        ManagementAddress = new LldpManagementAddress(tlvBytes, 0, tlvBytes.Length);
                        break;
                    case TlvType.OrganizationSpecific:
                        // Both the copy and the datagram-relative offset are passed, because the
                        // organization code and subtype are read from the datagram at that offset,
                        // while the resulting TLV class parses the copy.
                        ParseOrganizationSpecific(tlvBytes,offset,tlvHeader);
                        break;
                    // Types not listed above are skipped by their declared length.
                    default:
                        break;
                }
            }



        }

        /// <summary>
        /// Reads the organization code from bytes 2 to 4 of the TLV and routes the TLV by that
        /// code; codes other than Profinet and Ieee are ignored.
        /// </summary>
        private void ParseOrganizationSpecific(byte[] buffer, int offset, PnPtcpTlvHeader tlvHeader)
        {
            //TLV header, organization code and subtype take 6 bytes
            if (buffer.Length < 6)
                return;

            //Get the organization code
            byte[] codeBytes = ReadBytes(offset + 2, 3);
            // The three code bytes fill the low three bytes of a big-endian four-byte value; e.g.
            // AA BB CC becomes 00 AA BB CC, read as 0x00AABBCC.
            byte[] combinedCodeBytes = new byte[4];
            //first byte is not set because only 3 bytes used
            Array.Copy(codeBytes, 0, combinedCodeBytes, 1, 3);
            // BitConverter uses the machine's byte order, so on little-endian machines the array
            // is reversed to make ToUInt32 read it as big-endian.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(combinedCodeBytes);
            OrganizationCode code = (OrganizationCode)BitConverter.ToUInt32(combinedCodeBytes, 0);

            switch (code)
            {
                case OrganizationCode.Profinet:
                    ParseProfinetBlocks(buffer,offset,tlvHeader,code);
                    break;
                case OrganizationCode.Ieee:
                    ParseIeeeBlocks(buffer, offset, tlvHeader, code);
                    break;
            }
        }

        /// <summary>
        /// The subtype is the byte right after the organization code, index 5 of the TLV; the class
        /// built from it starts reading its value at index 6. Unhandled subtypes leave every
        /// Profinet property unchanged.
        /// </summary>
        private void ParseProfinetBlocks(byte[] buffer, int offset, PnPtcpTlvHeader tlvHeader, OrganizationCode organizationCode)
        {
            //Get the subtype
            ProfinetSubtype subtype = (ProfinetSubtype)ReadBytes(offset + 5, 1).First();
            switch (subtype)
            {
                case ProfinetSubtype.MeasuredDelay:
                    ProfinetMeasuredDelay = new LldpProfinetMeasuredDelay(buffer,0,buffer.Length, tlvHeader, organizationCode, subtype);
                    break;
                case ProfinetSubtype.PortStatus:
                    ProfinetPortStatus = new LldpProfinetPortStatus(buffer, 0, buffer.Length, tlvHeader, organizationCode, subtype);
                    break;
                case ProfinetSubtype.ChassisMac:
                    ProfinetChassisMac = new LldpProfinetChassisMac(buffer, 0, buffer.Length, tlvHeader, organizationCode, subtype);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Same layout as the Profinet case, with the subtype at index 5; subtypes other than the
        /// two handled are ignored.
        /// </summary>
        private void ParseIeeeBlocks(byte[] buffer, int offset, PnPtcpTlvHeader tlvHeader, OrganizationCode organizationCode)
        {
            IeeeSubtype subtype = (IeeeSubtype)ReadBytes(offset + 5, 1).First();
            switch (subtype)
            {
                case IeeeSubtype.MacPhyConfiguration:
                    IeeeMacPhyConfiguration = new LldpIeeeMacPhyConfiguration(buffer, 0, buffer.Length, tlvHeader, organizationCode, subtype);
                    break;
                case IeeeSubtype.MaximumFrameSize:
                    IeeeMaximumFrameSize = new LldpIeeeMaximumFrameSize(buffer, 0, buffer.Length, tlvHeader, organizationCode, subtype);
                    break;
            }
        }
    }
}
