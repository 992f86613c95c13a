/*
 * Parses and builds the nested ExpectedSubmoduleBlockReq: a count of API entries, each with one
 * module, a count of submodules, and each submodule's data descriptions. Parsing walks the bytes
 * with a running offset, so every count it reads decides where the next field lies. A wrong count
 * shifts all later reads. Building fills the Modules tree by hand, and Write emits it in the same
 * order before going back to write the header with the length it measured.
 */
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// ExpectedSubmoduleBlockReq (0x0104): per API the expected module of one slot and its
    /// submodules, each with one data description, or two (input, then output) when the type bits
    /// of its properties are 3.
    /// </summary>
    public class PnioExpSubmoduleBlockReqStructure : Datagram
    {
        public PnioExpSubmoduleBlockReqStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Empty block for building a request; Write fills in the block length.
        /// </summary>
        public PnioExpSubmoduleBlockReqStructure()
            : base(new byte[0], 0, 0)
        {
            // The length starts at 0 and is replaced by Write. The version is 1.0.
            IodBlockHeader = new IodBlockHeader((ushort)CmBlockType.ExpectedSubmoduleBlockReq, 0, 1, 0);
            Modules = new List<PnioExpModule>();
        }

        public IodBlockHeader IodBlockHeader { get; set; }

        public List<PnioExpModule> Modules { get; set; }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            Modules = new List<PnioExpModule>();
            // b is an offset within this datagram, as the Read calls below expect, and it starts
            // right after the header.
            int b = IodBlockHeader.Size;
            // Each pass of this loop reads one API together with exactly one slot's module, so
            // this count is the number of module entries.
            int numberOfApis = ReadUShort(b, Endianity.Big);
            b += 2;
            for (int i = 0; i < numberOfApis; i++)
            {
                var module = new PnioExpModule();
                module.Api = ReadUInt(b, Endianity.Big);
                module.SlotNumber = ReadUShort(b + 4, Endianity.Big);
                module.ModuleIdentNumber = ReadUInt(b + 6, Endianity.Big);
                module.ModuleProperties = ReadUShort(b + 10, Endianity.Big);
                int numberOfSubmodules = ReadUShort(b + 12, Endianity.Big);
                // A module entry is 14 bytes: API 4, slot 2, ident 4, properties 2 and submodule
                // count 2.
                b += 14;
                for (int j = 0; j < numberOfSubmodules; j++)
                {
                    var submodule = new PnioExpSubmodule();
                    submodule.SubslotNumber = ReadUShort(b, Endianity.Big);
                    submodule.SubmoduleIdentNumber = ReadUInt(b + 2, Endianity.Big);
                    submodule.SubmoduleProperties = ReadUShort(b + 6, Endianity.Big);
                    // A submodule header is 8 bytes: subslot 2, ident 4 and properties 2.
                    b += 8;
                    // Only the low two bits of the properties pick the count. A value of 3 gives
                    // two descriptions and 0, 1 or 2 gives one. For example, properties 0x0003
                    // reads 2 × 6 = 12 more bytes.
                    int numberOfDescriptions = (submodule.SubmoduleProperties & 0x03) == 3 ? 2 : 1;
                    for (int k = 0; k < numberOfDescriptions; k++)
                    {
                        submodule.DataDescriptions.Add(new PnioDataDescription
                        {
                            DataDescription = ReadUShort(b, Endianity.Big),
                            SubmoduleDataLength = ReadUShort(b + 2, Endianity.Big),
                            LengthIocs = ReadByte(b + 4),
                            LengthIops = ReadByte(b + 5)
                        });
                        // A description is 6 bytes: DataDescription 2, data length 2, and the IOCS
                        // and IOPS lengths 1 byte each.
                        b += 6;
                    }
                    module.Submodules.Add(submodule);
                }
                Modules.Add(module);
            }
        }

        /// <summary>
        /// Writes the block big-endian, whatever the endianity argument says, with the block length
        /// counted from what is written. Each submodule's data descriptions are written as given.
        /// </summary>
        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            // Room for the header is left first, and the header is written last, once the length
            // is known.
            int b = offset + IodBlockHeader.Size;
            buffer.Write(ref b, (ushort)Modules.Count, Endianity.Big);
            foreach (var module in Modules)
            {
                buffer.Write(ref b, module.Api, Endianity.Big);
                buffer.Write(ref b, module.SlotNumber, Endianity.Big);
                buffer.Write(ref b, module.ModuleIdentNumber, Endianity.Big);
                buffer.Write(ref b, module.ModuleProperties, Endianity.Big);
                buffer.Write(ref b, (ushort)module.Submodules.Count, Endianity.Big);
                foreach (var submodule in module.Submodules)
                {
                    buffer.Write(ref b, submodule.SubslotNumber, Endianity.Big);
                    buffer.Write(ref b, submodule.SubmoduleIdentNumber, Endianity.Big);
                    buffer.Write(ref b, submodule.SubmoduleProperties, Endianity.Big);
                    // The number of descriptions written comes from the list, not from the
                    // properties bits that parsing uses, so the two must agree for the block to
                    // read back the same.
                    foreach (var description in submodule.DataDescriptions)
                    {
                        buffer.Write(ref b, description.DataDescription, Endianity.Big);
                        buffer.Write(ref b, description.SubmoduleDataLength, Endianity.Big);
                        // The two lengths are single bytes, written without endianity.
                        buffer.Write(ref b, description.LengthIocs);
                        buffer.Write(ref b, description.LengthIops);
                    }
                }
            }

            // The length leaves out the 4 bytes of type and length. For example, a block written
            // from offset 100 to b = 140 gets length 36.
            IodBlockHeader = new IodBlockHeader(IodBlockHeader.BlockType, (ushort)(b - offset - 4), IodBlockHeader.BlockVersionHigh, IodBlockHeader.BlockVersionLow);
            // This fills the space reserved at offset. Its return value is not needed, because b
            // already marks the end.
            IodBlockHeader.Write(buffer, offset, Endianity.Big);
            return b;
        }
    }

    /// <summary>
    /// The module expected in one slot of an API.
    /// </summary>
    public class PnioExpModule
    {
        public PnioExpModule()
        {
            Submodules = new List<PnioExpSubmodule>();
        }

        public uint Api { get; set; }

        public ushort SlotNumber { get; set; }

        public uint ModuleIdentNumber { get; set; }

        public ushort ModuleProperties { get; set; }

        public List<PnioExpSubmodule> Submodules { get; set; }
    }

    /// <summary>
    /// A submodule expected in a subslot, with its data descriptions.
    /// </summary>
    public class PnioExpSubmodule
    {
        public PnioExpSubmodule()
        {
            DataDescriptions = new List<PnioDataDescription>();
        }

        public ushort SubslotNumber { get; set; }

        public uint SubmoduleIdentNumber { get; set; }

        public ushort SubmoduleProperties { get; set; }

        public List<PnioDataDescription> DataDescriptions { get; set; }
    }

    /// <summary>
    /// The direction and lengths of a submodule's data.
    /// </summary>
    public class PnioDataDescription
    {
        public ushort DataDescription { get; set; }

        public ushort SubmoduleDataLength { get; set; }

        public byte LengthIocs { get; set; }

        public byte LengthIops { get; set; }
    }
}
