/*
 * Parses an 80-byte RPC header from a captured buffer and exposes the payload after it as one of
 * several PROFINET or endpoint-mapper bodies. The constructor fixes the byte order for every
 * multibyte field and UUID from the data-representation integer nibble. Header fields are read on
 * each access, except the three UUIDs, which are parsed once and cached. Each body accessor checks
 * the operation number and minimum lengths, then copies the payload out through Payload. It parses
 * the body from that copy starting at index 0 and caches the result.
 */
using System;
using System.Linq;
using PcapDotNet.Packets.Epm;
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rpc
{
    public sealed class RpcDatagram : Datagram
    {


        private Endianity endianity;
        /// <summary>
        /// The byte order must be set here before any multibyte field or UUID is read, since all of
        /// them use it. A datagram under 7 bytes has no data representation and is read big-endian.
        /// </summary>
        internal RpcDatagram(byte[] buffer, int offset, int length) : base(buffer, offset, length) { 
            if (DataRepresentation != null) {
                this.endianity = DataRepresentation.IntegerRepresentation == RpcByteOrder.LittleEndian ? Endianity.Small : Endianity.Big;
            } else {
                this.endianity = Endianity.Big;
            }
        }
        /// <summary>
        /// Each offset is the previous one plus the previous field's size, so inserting a field
        /// shifts every later one. Payload works out to 80, which matches RpcLayer's fixed header
        /// length.
        /// </summary>
        private static class Offset
        {
            public const int Version = 0;
            public const int PacketType = Version + sizeof(byte);
            public const int Flags1 = PacketType + sizeof(byte);
            public const int Flags2 = Flags1 + sizeof(byte);
            public const int DataRepresentation = Flags2 + sizeof(byte);
            /// <summary>
            /// The data representation takes three bytes, which places SerialHigh at 7.
            /// </summary>
            public const int SerialHigh = DataRepresentation + 3 * sizeof(byte);
            public const int ObjectUuid = SerialHigh + sizeof(byte);
            public const int Interface = ObjectUuid + 16;
            public const int Activity = Interface + 16;
            public const int ServerBootTime = Activity + 16;
            public const int InterfaceVer = ServerBootTime + sizeof(uint);
            public const int SequenceNum = InterfaceVer + sizeof(uint);
            public const int OpNum = SequenceNum + sizeof(uint);
            public const int InterfaceHint = OpNum + sizeof(ushort);
            public const int ActivityHint = InterfaceHint + sizeof(ushort);
            public const int FragmentLen = ActivityHint + sizeof(ushort);
            public const int FragmentNum = FragmentLen + sizeof(ushort);
            public const int AuthProto = FragmentNum + sizeof(ushort);
            public const int SerialLow = AuthProto + sizeof(byte);
            public const int Payload = SerialLow + sizeof(byte);
        }

        public byte Version
        {
            get { return this[Offset.Version]; }
        }

        public RpcPacketType PacketType
        {
            get { return (RpcPacketType) this[Offset.PacketType]; }
        }

        /// <summary>
        /// A new flag wrapper is built from the single byte on every access.
        /// </summary>
        public RpcFlags1 Flags1
        {
            get { return new RpcFlags1(this[Offset.Flags1]); }
        }

        public RpcFlags2 Flags2
        {
            get { return new RpcFlags2(this[Offset.Flags2]); }
        }

        public RpcDataRepresentation DataRepresentation {
            get {
                // Needs bytes 4 to 6 and returns null rather than reading past a short datagram. A
                // new object is built on every call.
                if (Length >= Offset.DataRepresentation + 3 * sizeof(byte)) {
                    return new RpcDataRepresentation(this[Offset.DataRepresentation], this[Offset.DataRepresentation + 1], this[Offset.DataRepresentation + 2]);
                }

                return null;
            }
        }

        public byte SerialHigh {
            get { return this[Offset.SerialHigh]; }
        }

        /// <summary>
        /// Cached after the first read and decoded with the byte order chosen in the constructor.
        /// </summary>
        private RpcObjectUuid objectUuid;
        public RpcObjectUuid ObjectUuid
        {
            get
            {
                if (objectUuid == null)
                {
                    byte[] octets = this.ReadBytes(Offset.ObjectUuid, 16);
                    objectUuid  = new RpcObjectUuid(octets, this.endianity);
                }
                return this.objectUuid;
            }
        }

        private RpcObjectUuid interfaceUuid;

        public RpcObjectUuid Interface
        {
            get
            {
                if (interfaceUuid == null)
                {
                    byte[] octets = this.ReadBytes(Offset.Interface, 16);
                    interfaceUuid = new RpcObjectUuid(octets, this.endianity);
                }
                return this.interfaceUuid;
            }
        }

        private RpcObjectUuid activityUuid;

        public RpcObjectUuid Activity
        {
            get
            {
                if (this.activityUuid == null)
                {
                    byte[] octets = this.ReadBytes(Offset.Activity, 16);
                    activityUuid = new RpcObjectUuid(octets, this.endianity);
                }

                return this.activityUuid;
            }
        }

        public int ServerBootTime
        {
            get
            {
                return this.ReadInt(Offset.ServerBootTime, this.endianity);
            }
        }

        public int InterfaceVer
        {
            get
            {
                return this.ReadInt(Offset.InterfaceVer, this.endianity);
            }
        }

        public uint SequenceNum
        {
            get {
                return this.ReadUInt(Offset.SequenceNum, this.endianity);
            }
        }

        public RpcOperation OpNum
        {
            get
            {
                // Cast without a range check. This value decides which of the body accessors below
                // can return something.
                return (RpcOperation) ReadUShort(Offset.OpNum, this.endianity);
            }
        }

        public ushort InterfaceHint
        {
            get {
                return this.ReadUShort(Offset.InterfaceHint, this.endianity);
            }
        }

        public ushort ActivityHint
        {
            get
            {
                return this.ReadUShort(Offset.ActivityHint, this.endianity);
            }
        }

        public ushort FragmentLen
        {
            get
            {
                return this.ReadUShort(Offset.FragmentLen, this.endianity);
            }
        }

        /// <summary>
        /// Always reads the fragment length big-endian, whatever the header's byte order. For
        /// example, bytes 0x00 0x14 give 20 here but 5120 from FragmentLen under little-endian.
        /// Payload uses this as its second try.
        /// </summary>
        public ushort FragmentLenReversed
        {
            get
            {
                return this.ReadUShort(Offset.FragmentLen, Endianity.Big);
            }
        }

        public ushort FragmentNum {
            get {
                return this.ReadUShort(Offset.FragmentNum, this.endianity);
            }
        }

        public ushort AuthProto {
            get {
                return this[Offset.AuthProto];
            }
        }

        public ushort SerialLow {
            get {
                return this[Offset.SerialLow];
            }
        }

        /// <summary>
        /// Copies FragmentLen bytes starting at offset 80. If that read throws ArgumentException,
        /// it retries with the big-endian length. Any remaining failure yields null instead of an
        /// exception, so callers must check for null. Each access makes a new copy.
        /// </summary>
        public byte[] Payload {
            get {
                byte[] p = null;
                try {
                    p = this.ReadBytes(Offset.Payload, this.FragmentLen);
                } catch(ArgumentException) {
                    try {
                        p = this.ReadBytes(Offset.Payload, this.FragmentLenReversed);
                    }
                    catch (ArgumentException) { p = null; }
                    catch (IndexOutOfRangeException) { p = null; }
                }
                catch(IndexOutOfRangeException) { p = null; }
                return p;
            }
        }

        private PnioConnect pnioConnect;
        public PnioConnect PnioConnect
        {
            get
            {
                // Built only for Connect, when the datagram reaches at least 84 bytes and the
                // fragment length is at least 20. A packet that fails the checks returns null and
                // is checked again on the next access.
                if (this.pnioConnect == null && Length >= Offset.Payload + 4 && this.FragmentLen >= 20 && this.OpNum == RpcOperation.Connect)
                {
                    byte[] fragmentData = this.Payload;
                    if (fragmentData != null)
                        this.pnioConnect = new PnioConnect(fragmentData, 0, this.FragmentLen, this.endianity);
                }
                return this.pnioConnect;
            }
        }

        private PnioWrite pnioWrite;
        public PnioWrite PnioWrite
        {
            get
            {
                // Write and Read bodies both require a fragment length of at least 84 before
                // parsing.
                if (this.pnioWrite == null && Length >= Offset.Payload + 4 && this.FragmentLen >= 84 && this.OpNum == RpcOperation.Write)
                {
                    byte[] fragmentData = this.Payload;
                    if (fragmentData != null)
                        this.pnioWrite = new PnioWrite(fragmentData, 0, this.FragmentLen, this.endianity);
                }
                return this.pnioWrite;
            }
        }

        private PnioRead pnioRead;
        public PnioRead PnioRead
        {
            get
            {
                if (this.pnioRead == null && Length >= Offset.Payload + 4 && this.FragmentLen >= 84 && this.OpNum == RpcOperation.Read)
                {
                    byte[] fragmentData = this.Payload;
                    if (fragmentData != null)
                        this.pnioRead = new PnioRead(fragmentData, 0, this.FragmentLen, this.endianity);
                }
                return this.pnioRead;
            }
        }

        private PnioRelease pnioRelease;
        public PnioRelease PnioRelease
        {
            get
            {
                if (this.pnioRelease == null && Length >= Offset.Payload + 4 && this.FragmentLen >= 32 /* Header 20 + 12 */ && this.OpNum == RpcOperation.Release)
                {
                    byte[] fragmentData = this.Payload;
                    if (fragmentData != null)
                        this.pnioRelease = new PnioRelease(fragmentData, 0, this.FragmentLen, this.endianity);
                }
                return this.pnioRelease;
            }
        }

        private string epmUuid = "e1af8308-5d1f-11c9-91a4-08002b14a0fa";
        private PcapDotNet.Packets.Epm.Epm epm;
        public PcapDotNet.Packets.Epm.Epm Epm {
            get {
                // Requires a datagram of at least 76 bytes, a fragment length of at least 40 and
                // the Read operation. The interface UUID text is then lowercased so it can match
                // the lowercase constant, since RpcObjectUuid produces uppercase hex.
                if(this.epm == null && Length >= 76 && this.FragmentLen >= 40 /* Header 20 + 20 */ && this.OpNum == RpcOperation.Read)
                    if (this.Interface.Uuid.ToLower().Contains(this.epmUuid))
                    {
                        byte[] fragmentData = this.Payload;
                        if (fragmentData != null) {
                            // The packet type tells the endpoint-mapper parser whether to expect
                            // only the body stub, which is the case for responses.
                            bool bodyStubOnly = this.PacketType == RpcPacketType.Response;
                            epm = new PcapDotNet.Packets.Epm.Epm(fragmentData, 0, this.FragmentLen, bodyStubOnly, this.endianity);
                        } 
                            
                    }
                return this.epm;
            }
        }

        
        private PnioControl pnioControl;
        public PnioControl PnioControl
        {
            get
            {
                // Control bodies need a fragment length of at least 52 and the Control operation.
                if (this.pnioControl == null && Length >= Offset.Payload + 4 && this.FragmentLen >= 52 /* Header 20 + Control Payload 32 */ && this.OpNum == RpcOperation.Control)
                {
                    byte[] fragmentData = this.Payload;
                    if (fragmentData != null)
                        this.pnioControl = new PnioControl(fragmentData, 0, this.FragmentLen, this.endianity);
                }
                return this.pnioControl;
            }
        }



        private PnioImplicitReadResponse pnioCmImplicitRead;
        public PnioImplicitReadResponse PnioCmImplicitRead {
            get {

                // Implicit reads share the 84-byte fragment minimum used by Read and Write.
                if (this.pnioCmImplicitRead == null && Length >= Offset.Payload + 4 && this.FragmentLen >= 84 /* minimum length */ && this.OpNum == RpcOperation.ReadImplicit)
                {
                    byte[] fragmentData = this.Payload;
                    if (fragmentData != null)
                        this.pnioCmImplicitRead = new PnioImplicitReadResponse(fragmentData, 0, this.FragmentLen, this.endianity);
                }

                return this.pnioCmImplicitRead;
            }
        }
    }
}
