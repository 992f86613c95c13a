using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// ModuleDiffBlock (0x8104): the modules and submodules whose real state differs from the
    /// expected one, per API.
    /// </summary>
    public class PnioModuleDiffBlockStructure : Datagram
    {
        public PnioModuleDiffBlockStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public IodBlockHeader IodBlockHeader { get; private set; }

        /// <summary>
        /// The modules of every API, each with the API it belongs to.
        /// </summary>
        public List<PnioModuleDiffModule> Modules { get; private set; }

        private void ParseBlocks()
        {
            IodBlockHeader = new IodBlockHeader(Buffer, StartOffset, IodBlockHeader.Size);
            Modules = new List<PnioModuleDiffModule>();
            int b = IodBlockHeader.Size;
            int numberOfApis = ReadUShort(b, Endianity.Big);
            b += 2;
            for (int i = 0; i < numberOfApis; i++)
            {
                uint api = ReadUInt(b, Endianity.Big);
                int numberOfModules = ReadUShort(b + 4, Endianity.Big);
                b += 6;
                for (int j = 0; j < numberOfModules; j++)
                {
                    var module = new PnioModuleDiffModule
                    {
                        Api = api,
                        SlotNumber = ReadUShort(b, Endianity.Big),
                        ModuleIdentNumber = ReadUInt(b + 2, Endianity.Big),
                        ModuleState = ReadUShort(b + 6, Endianity.Big)
                    };
                    int numberOfSubmodules = ReadUShort(b + 8, Endianity.Big);
                    b += 10;
                    for (int k = 0; k < numberOfSubmodules; k++)
                    {
                        module.Submodules.Add(new PnioModuleDiffSubmodule
                        {
                            SubslotNumber = ReadUShort(b, Endianity.Big),
                            SubmoduleIdentNumber = ReadUInt(b + 2, Endianity.Big),
                            SubmoduleState = ReadUShort(b + 6, Endianity.Big)
                        });
                        b += 8;
                    }
                    Modules.Add(module);
                }
            }
        }
    }

    /// <summary>
    /// A module in the module diff block, with its state and its differing submodules.
    /// </summary>
    public class PnioModuleDiffModule
    {
        public PnioModuleDiffModule()
        {
            Submodules = new List<PnioModuleDiffSubmodule>();
        }

        public uint Api { get; set; }

        public ushort SlotNumber { get; set; }

        public uint ModuleIdentNumber { get; set; }

        public ushort ModuleState { get; set; }

        public List<PnioModuleDiffSubmodule> Submodules { get; set; }
    }

    /// <summary>
    /// A submodule in the module diff block, with its state.
    /// </summary>
    public class PnioModuleDiffSubmodule
    {
        public ushort SubslotNumber { get; set; }

        public uint SubmoduleIdentNumber { get; set; }

        public ushort SubmoduleState { get; set; }
    }
}
