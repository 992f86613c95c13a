using System;
using System.Linq;
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnDcp
{
    /// <summary>
    /// PN-DCP Datagram base class
    /// </summary>
    public class PnDcpDatagram : Datagram
    {
        internal PnDcpDatagram(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            // All blocks are parsed eagerly at construction, so the block properties are complete
            // once the constructor returns.
            Initialize();
        }

        /// <summary>
        /// ServiceId 
        ///  - Identify 5
        ///  - Get 3
        ///  - Set 4
        /// </summary>
        public byte ServiceId
        {
            // Single bytes are read with FirstOrDefault, so an empty read yields 0.
            get { return ReadBytes(Offset.ServiceId, DataLength.ServiceId).FirstOrDefault(); }
        }

        /// <summary>
        /// ServiceType
        ///  - Request 0
        ///  - Success 1
        ///  - Unknown 5
        /// </summary>
        public DcpServiceType ServiceType
        {
            get { return (DcpServiceType)ReadBytes(Offset.ServiceType, DataLength.ServiceType).FirstOrDefault(); }
        }

        /// <summary>
        /// Xid
        /// </summary>
        public uint Xid
        {
            get { return ReadUInt(Offset.Xid, Endianity.Big); }
        }

        /// <summary>
        /// CmReqRespDelay
        /// </summary>
        public ushort ResponseDelay
        {
            get { return ReadUShort(Offset.ResponseDelay, Endianity.Big); }
        }

        /// <summary>
        /// DcpDataLength
        /// </summary>
        public ushort DcpDataLength
        {
            get { return ReadUShort(Offset.DcpDataLength, Endianity.Big); }
        }

        /// <summary>
        /// PN-DCP Control Block All (All)
        /// </summary>
        public PnDcpBlockAll BlockAll { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Parameter (Ip)
        /// </summary>
        public PnDcpBlockIpParameter BlockIpParameter { get; private set; }

        /// <summary>
        /// PN-DCP Control Block FullIp (Ip)
        /// </summary>
        public PnDcpBlockFullIpSuite BlockFullIpSuite { get; private set; }

        /// <summary>
        /// PN-DCP Control Block DeviceOptions (DeviceProperties)
        /// </summary>
        public PnDcpBlockDeviceOptions BlockDeviceOptions { get; private set; }

        /// <summary>
        /// PN-DCP Control Block AliasNameOptions (DeviceProperties)
        /// </summary>
        public PnDcpBlockDeviceOptions BlockAliasNameOptions { get; private set; }

        /// <summary>
        /// PN-DCP Control Block ManufacturerSpecific (DeviceProperties)
        /// </summary>
        public PnDcpBlockManufacturerSpecific BlockManufacturerSpecific { get; private set; }

        /// <summary>
        /// PN-DCP Control Block NameOfStation (DeviceProperties)
        /// </summary>
        public PnDcpBlockNameOfStation BlockNameOfStation { get; private set; }

        /// <summary>
        /// PN-DCP Control Block DeviceId (DeviceProperties)
        /// </summary>
        public PnDcpBlockDeviceId BlockDeviceId { get; private set; }

        /// <summary>
        /// PN-DCP Control Block DeviceRole (DeviceProperties)
        /// </summary>
        public PnDcpBlockDeviceRole BlockDeviceRole { get; private set; }

        /// <summary>
        /// PN-DCP Control Block MacAddress (Ip)
        /// </summary>
        public PnDcpBlockMacAddress BlockMacAddress { get; private set; }

        /// <summary>
        /// PN-DCP Control Block EndTransaction (Control)
        /// </summary>
        public PnDcpBlockEndTransaction BlockEndTransaction { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Response List (Control)
        /// </summary>
        public List<PnDcpBlockResponse> BlockResponses { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Reset Factory Settings (Control)
        /// </summary>
        public PnDcpBlockResetFactorySettings BlockFactoryReset { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Qualifier (Control)
        /// </summary>
        public PnDcpBlockQualifier BlockResetToFactory { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Start (Control)
        /// </summary>
        public PnDcpBlockEmpty BlockStart { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Stop (Control)
        /// </summary>
        public PnDcpBlockEmpty BlockStop { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Signal (Control)
        /// </summary>
        public PnDcpBlockSignal BlockSignal { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Device Initiative (DeviceInitiative)
        /// </summary>
        public PnDcpBlockEmpty BlockDeviceInitiative { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Manufacturer Specific Option (ManufacturerSpecificOption)
        /// </summary>
        public PnDcpBlockUnknownValues BlockManufacturerSpecificOption { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Client ID (DHCP)
        /// </summary>
        public PnDcpBlockDhcpClientId BlockDhcpOption { get; private set; }

        /// <summary>
        /// PN-DCP Control Block Device Instance (DeviceProperties)
        /// </summary>
        public PnDcpBlockDeviceInstance BlockDeviceInstance { get; private set; }

        /// <summary>
        /// PN-DCP Control Block NME Domain (NmeDomain)
        /// </summary>
        public PnDcpBlockNmeDomain BlockNmeDomain { get; private set; }

        /// <summary>
        /// PN-DCP Control Block NME Prio (NmeDomain)
        /// </summary>
        public PnDcpBlockNmePrio BlockNmePrio { get; private set; }

        /// <summary>
        /// PN-DCP Control Block NME Parameter UUID (NmeDomain)
        /// </summary>
        public PnDcpBlockNmeParameterUuid BlockNmeParameterUuid { get; private set; }

        /// <summary>
        /// PN-DCP Control Block NME Name (NmeDomain)
        /// </summary>
        public PnDcpBlockNmeName BlockNmeName { get; private set; }

        /// <summary>
        /// PN-DCP Control Block NME CIM Interface (NmeDomain)
        /// </summary>
        public PnDcpBlockNmeCimInterface BlockNmeCimInterface { get; private set; }

        /// <summary>
        /// Parses the Datagram and find Option- and Suboptionblocks.
        /// </summary>
        private void Initialize()
        {
            int offset = Offset.BlockAllOption;
            DcpOption option;
            byte suboption;
            ushort dcpBlockLength;
            byte[] payload;
            // Block parsing stops at the declared DcpDataLength or at the datagram end, whichever
            // is smaller. For example, with DcpDataLength 20 the header's 10 bytes plus 20 give
            // 30, capped at Length.
            int end = Math.Min(DcpDataLength + offset, Length);

            // Created before parsing so Response blocks can be appended; it may hold several,
            // while every other block type keeps only the last one seen.
            BlockResponses = new List<PnDcpBlockResponse>();
            // The loop needs at least option and suboption bytes. A block whose length field does
            // not fit leaves offset advanced by 2 without a read, so the next pass ends the loop.
            while (offset + 2 * sizeof(byte) <= end)
            {
                option = (DcpOption)ReadBytes(offset, sizeof(byte)).FirstOrDefault();
                offset += 1;

                suboption = ReadBytes(offset, sizeof(byte)).FirstOrDefault();
                offset += 1;

                if (offset + sizeof(ushort) <= end)
                {
                    dcpBlockLength = ReadUShort(offset, Endianity.Big);
                    offset += 2;

                    // A declared length that runs past end stops all parsing, and blocks already
                    // read are kept.
                    if (dcpBlockLength > end - offset)
                    {
                        break;
                    }

                    payload = ReadBytes(offset, dcpBlockLength);
                    offset += dcpBlockLength;

                    // The filter blocks of an Identify request carry no block info: hand them on
                    // with the two bytes that a response block has before its data.
                    if (ServiceId == (byte)DcpServiceId.Identify && ServiceType == DcpServiceType.Request && option != DcpOption.All)
                    {
                        payload = new byte[2].Concat(payload).ToArray();
                        dcpBlockLength += 2;
                    }

                    ResolveBlockType(option, suboption, dcpBlockLength, payload);

                    // padding
                    if (offset % 2 != 0)
                    {
                        offset += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves blocktypes for parsing payload
        /// </summary>
        private void ResolveBlockType(DcpOption option, byte subOption, ushort dcpBlockLength, byte[] payload)
        {

            // Options not listed fall to the default branch and are kept raw; unknown suboptions
            // of a known option are dropped silently.
            switch (option)
            {
                case DcpOption.Ip:
                    ResolveIpSubtype(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpOption.DeviceProperties:
                    ResolveDevicePropertiesSubtype(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpOption.Dhcp:
                    ResolveDhcpSubtype(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpOption.Control:
                    ResolveControl(option, (DcpControlSuboption)subOption, dcpBlockLength, payload);
                    break;
                case DcpOption.DeviceInitiative:
                    ResolveDeviceInitiative(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpOption.NmeDomainOption:
                    ResolveNmeDomain(option, (DcpNmeDomainSuboption)subOption, dcpBlockLength, payload);
                    break;
                case DcpOption.All:
                    // The All block carries no payload object; only its header values are kept.
                    BlockAll = new PnDcpBlockAll(option, (DcpSuboption)subOption, dcpBlockLength);
                    break;
                default:
                    ResolveManufacturerSpecificOption(option, subOption, dcpBlockLength, payload);
                    break;
            }
        }

        /// <summary>
        /// Resolves subtypes of the Ip option
        /// </summary>
        private void ResolveIpSubtype(DcpOption option, byte subOption, ushort dcpBlockLength, byte[] payload)
        {
            switch ((DcpIpSuboption)subOption)
            {
                case DcpIpSuboption.Mac:
                    BlockMacAddress = new PnDcpBlockMacAddress(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpIpSuboption.Ip:
                    BlockIpParameter = new PnDcpBlockIpParameter(option, (DcpIpSuboption)subOption, dcpBlockLength, payload);
                    break;
                case DcpIpSuboption.FullIp:
                    BlockFullIpSuite = new PnDcpBlockFullIpSuite(option, subOption, dcpBlockLength, payload);
                    break;
            }
        }

        /// <summary>
        /// Resolves subtypes of the DeviceProperties option
        /// </summary>
        private void ResolveDevicePropertiesSubtype(DcpOption option, byte subOption, ushort dcpBlockLength, byte[] payload)
        {
            switch ((DcpDevicePropsSuboption)subOption)
            {
                case DcpDevicePropsSuboption.ManufacturerSpecific:
                    BlockManufacturerSpecific = new PnDcpBlockManufacturerSpecific(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpDevicePropsSuboption.NameOfStation:
                    BlockNameOfStation = new PnDcpBlockNameOfStation(option, (DcpDevicePropsSuboption)subOption, dcpBlockLength, payload);
                    break;
                case DcpDevicePropsSuboption.DeviceId:
                    BlockDeviceId = new PnDcpBlockDeviceId(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpDevicePropsSuboption.DeviceRole:
                    BlockDeviceRole = new PnDcpBlockDeviceRole(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpDevicePropsSuboption.DeviceOptions:
                    BlockDeviceOptions = new PnDcpBlockDeviceOptions(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpDevicePropsSuboption.AliasNameOptions:
                    BlockAliasNameOptions = new PnDcpBlockDeviceOptions(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpDevicePropsSuboption.DeviceInstance:
                    BlockDeviceInstance = new PnDcpBlockDeviceInstance(option, (DcpDevicePropsSuboption)subOption, dcpBlockLength, payload);
                    break;
            }
        }

        /// <summary>
        /// Resolves subtypes of the Control option
        /// </summary>
        private void ResolveControl(DcpOption option, DcpControlSuboption subOption, ushort dcpBlockLength, byte[] payload)
        {
            switch (subOption)
            {
                case DcpControlSuboption.Start:
                    BlockStart = new PnDcpBlockEmpty(option, (byte)subOption, dcpBlockLength, payload);
                    break;
                case DcpControlSuboption.Stop:
                    BlockStop = new PnDcpBlockEmpty(option, (byte)subOption, dcpBlockLength, payload);
                    break;
                case DcpControlSuboption.Signal:
                    BlockSignal = new PnDcpBlockSignal(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpControlSuboption.Response:
                    BlockResponses.Add(new PnDcpBlockResponse(option, subOption, dcpBlockLength, payload));
                    break;
                case DcpControlSuboption.FactoryReset:
                    BlockFactoryReset = new PnDcpBlockResetFactorySettings(option, subOption, dcpBlockLength, payload.ReadUShort(0, Endianity.Big));
                    break;
                case DcpControlSuboption.ResetToFactory:
                    BlockResetToFactory = new PnDcpBlockQualifier(option, (byte)subOption, dcpBlockLength, payload);
                    break;
            }
        }

        /// <summary>
        /// Resolves subtypes of the NME domain option
        /// </summary>
        private void ResolveNmeDomain(DcpOption option, DcpNmeDomainSuboption subOption, ushort dcpBlockLength, byte[] payload)
        {
            switch (subOption)
            {
                case DcpNmeDomainSuboption.NmeDomain:
                    BlockNmeDomain = new PnDcpBlockNmeDomain(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpNmeDomainSuboption.NmePrio:
                    BlockNmePrio = new PnDcpBlockNmePrio(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpNmeDomainSuboption.NmeParameterUuid:
                    BlockNmeParameterUuid = new PnDcpBlockNmeParameterUuid(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpNmeDomainSuboption.NmeName:
                    BlockNmeName = new PnDcpBlockNmeName(option, subOption, dcpBlockLength, payload);
                    break;
                case DcpNmeDomainSuboption.NmeCimInterface:
                    BlockNmeCimInterface = new PnDcpBlockNmeCimInterface(option, subOption, dcpBlockLength, payload);
                    break;
            }
        }

        /// <summary>
        /// Resolves subtypes of the DHCP option
        /// </summary>
        private void ResolveDhcpSubtype(DcpOption option, byte subOption, ushort dcpBlockLength, byte[] payload)
        {
            // Only the client identifier suboption is decoded; other DHCP suboptions are ignored.
            if (subOption == (byte)DcpDhcpSuboption.DhcpClientIdentifier)
            {
                BlockDhcpOption = new PnDcpBlockDhcpClientId(option, (DcpDhcpSuboption)subOption, dcpBlockLength, payload);
            }
        }

        /// <summary>
        /// Resolves an unknown (manufacturer specific) option
        /// </summary>
        private void ResolveManufacturerSpecificOption(DcpOption option, byte subOption, ushort dcpBlockLength, byte[] payload)
        {
            BlockManufacturerSpecificOption = new PnDcpBlockUnknownValues(option, subOption, dcpBlockLength, payload);
        }

        /// <summary>
        /// Resolves the DeviceInitiative option
        /// </summary>
        private void ResolveDeviceInitiative(DcpOption option, byte subOption, ushort dcpBlockLength, byte[] payload)
        {
            BlockDeviceInitiative = new PnDcpBlockEmpty(option, subOption, dcpBlockLength, payload);
        }

        #region Private Classes

        private static class DataLength
        {
            public const int ServiceId = 1;
            public const int ServiceType = 1;
            public const int BlockAllOption = 1;
            public const int BlockAllSuboption = 1;
        }

        private static class Offset
        {
            public const int ServiceId = 0;
            public const int ServiceType = ServiceId + DataLength.ServiceId;
            public const int Xid = ServiceType + DataLength.ServiceType;
            /// <summary>
            /// Header layout: ServiceId at 0, ServiceType at 1, Xid at 2..5, ResponseDelay at 6..7
            /// and DcpDataLength at 8..9, so blocks start at 10.
            /// </summary>
            public const int ResponseDelay = Xid + sizeof(uint);
            public const int DcpDataLength = ResponseDelay + sizeof(ushort);
            public const int BlockAllOption = DcpDataLength + sizeof(ushort);
        }
        #endregion
    }
}
