/*
 * Reads and writes the fixed 32-byte control and release blocks shared by four block kinds, which
 * differ only in the block type set when one is built empty. Parsing reads every field at fixed
 * offsets in the constructor. Building starts from an empty datagram with a header and a zero UUID
 * and relies on the settable properties. Write then emits the fields in wire order, with the zero
 * padding the layout needs.
 */
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// The 32-byte control and release blocks: block header, 2 padding bytes, ARUUID, SessionKey,
    /// 2 padding bytes, ControlCommand and ControlBlockProperties.
    /// </summary>
    public abstract class PnioControlBlock : Datagram
    {
        public const int Size = 32;

        protected PnioControlBlock(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            // Parsing runs in the constructor, so the properties hold the buffer's values as soon
            // as the object exists.
            ParseBlocks();
        }

        /// <summary>
        /// Empty block of the given type for building a request; set another header for the
        /// application-ready variants.
        /// </summary>
        protected PnioControlBlock(CmBlockType blockType)
            : base(new byte[0], 0, 0)
        {
            // The length field is Size minus 4, giving 28 of the 32 bytes. The version is 1.0.
            IodBlockHeader = new IodBlockHeader((ushort)blockType, Size - 4, 1, 0);
            ArUuid = new RpcObjectUuid(new byte[16], Endianity.Big);
        }

        public IodBlockHeader IodBlockHeader { get; set; }

        public RpcObjectUuid ArUuid { get; set; }

        public ushort SessionKey { get; set; }

        public ushort ControlCommand { get; set; }

        public ushort ControlBlockProperties { get; set; }

        private void ParseBlocks()
        {
            // The header is read at the block's absolute start. The fields after it use offsets
            // relative to the block.
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            ArUuid = new RpcObjectUuid(ReadBytes(Offset.ArUuid, 16), Endianity.Big);
            SessionKey = ReadUShort(Offset.SessionKey, Endianity.Big);
            ControlCommand = ReadUShort(Offset.ControlCommand, Endianity.Big);
            ControlBlockProperties = ReadUShort(Offset.ControlBlockProperties, Endianity.Big);
        }

        /// <summary>
        /// Writes the block big-endian, whatever the endianity argument says.
        /// </summary>
        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            // The endianity argument is ignored. The header's Write returns the position after the
            // header, and each field write below advances b by reference.
            int b = IodBlockHeader.Write(buffer, offset, Endianity.Big);
            // Two zero padding bytes before the UUID, which is why Offset.ArUuid is the header
            // size plus 2.
            buffer.Write(ref b, (ushort)0, Endianity.Big);
            b = ArUuid.Write(buffer, b, Endianity.Big);
            buffer.Write(ref b, SessionKey, Endianity.Big);
            // Two more padding bytes after SessionKey, which is why Offset.ControlCommand adds 2 *
            // sizeof(ushort).
            buffer.Write(ref b, (ushort)0, Endianity.Big);
            buffer.Write(ref b, ControlCommand, Endianity.Big);
            buffer.Write(ref b, ControlBlockProperties, Endianity.Big);
            return b;
        }

        /// <summary>
        /// Write emits the header plus 2 + 16 + 2 + 2 + 2 + 2 = 26 bytes. Size 32 therefore holds
        /// only with a 6-byte header, in which case these offsets are 8, 24, 28 and 30.
        /// </summary>
        private static class Offset
        {
            public const int ArUuid = IodBlockHeader.Size + 2;
            public const int SessionKey = ArUuid + 16;
            public const int ControlCommand = SessionKey + 2 * sizeof(ushort);
            public const int ControlBlockProperties = ControlCommand + sizeof(ushort);
        }
    }

    /// <summary>IODControlReq (0x0110) or the application-ready request (0x0112).</summary>
    public class PnioControlReq : PnioControlBlock
    {
        public PnioControlReq(byte[] buffer, int offset, int length) : base(buffer, offset, length) { }

        public PnioControlReq() : base(CmBlockType.IodControlReq) { }
    }

    /// <summary>IODControlRes (0x8110) or the application-ready response (0x8112).</summary>
    public class PnioControlRes : PnioControlBlock
    {
        public PnioControlRes(byte[] buffer, int offset, int length) : base(buffer, offset, length) { }

        public PnioControlRes() : base(CmBlockType.IodControlRes) { }
    }

    /// <summary>IODReleaseReq (0x0114).</summary>
    public class PnioReleaseReq : PnioControlBlock
    {
        public PnioReleaseReq(byte[] buffer, int offset, int length) : base(buffer, offset, length) { }

        public PnioReleaseReq() : base(CmBlockType.IodReleaseReq) { }
    }

    /// <summary>IODReleaseRes (0x8114).</summary>
    public class PnioReleaseRes : PnioControlBlock
    {
        public PnioReleaseRes(byte[] buffer, int offset, int length) : base(buffer, offset, length) { }

        public PnioReleaseRes() : base(CmBlockType.IodReleaseRes) { }
    }
}
