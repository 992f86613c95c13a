using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// One slot of the real identification: slot number, module ident number, the number of
    /// submodules, then per submodule its subslot number (2) and submodule ident number (4).
    /// </summary>
    public class RealIdentificationModule : Datagram
    {
        public RealIdentificationModule(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public ushort SlotNumber { get; private set; }

        public uint ModuleIdentNumber { get; private set; }

        public ushort NumberOfSubmodules { get; private set; }

        /// <summary>
        /// The submodule ident numbers keyed by their subslot numbers, in the order read.
        /// </summary>
        public Dictionary<ushort, uint> SubmoduleIdentNumbers { get; private set; }

        private void ParseBlocks()
        {
            SubmoduleIdentNumbers = new Dictionary<ushort, uint>();
            SlotNumber = ReadUShort(Offset.SlotNumber, Endianity.Big);
            ModuleIdentNumber = ReadUInt(Offset.ModuleIdentNumber, Endianity.Big);
            NumberOfSubmodules = ReadUShort(Offset.NumberOfSubmodules, Endianity.Big);

            int bytePtr = Offset.Submodules;
            for (int i = 0; i < NumberOfSubmodules; i++)
            {
                SubmoduleIdentNumbers[ReadUShort(bytePtr, Endianity.Big)] = ReadUInt(bytePtr + 2, Endianity.Big);
                bytePtr += 6;
            }
        }

        private static class Offset
        {
            public const int SlotNumber = 0;
            public const int ModuleIdentNumber = SlotNumber + sizeof(ushort);
            public const int NumberOfSubmodules = ModuleIdentNumber + sizeof(uint);
            public const int Submodules = NumberOfSubmodules + sizeof(ushort);
        }
    }
}
