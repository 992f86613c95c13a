/*
 * Parses one API entry: a big-endian 32-bit API, a 16-bit slot count, then that many
 * RealIdentificationModule entries laid end to end. NumberOfBytes records how far parsing went, so
 * the enclosing device or submodule list knows where the next API starts.
 */
using System;
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    public class Im0FilterDataApi : Datagram
    {
        public Im0FilterDataApi(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public uint Api { get; private set ; }

        public int NumberOfBytes { get; private set; }

        public ushort NumberOfSlots { get; private set; }

        public List<RealIdentificationModule> Modules { get; private set; }

        private void ParseBlocks()
        {
            Modules = new List<RealIdentificationModule>();

            int bytePtr = 0;
            Api = ReadUInt(bytePtr, Endianity.Big);
            bytePtr += 4;
            NumberOfSlots = ReadUShort(bytePtr, Endianity.Big);
            bytePtr += 2;

            for (int i = 0; i < NumberOfSlots; i++)
            {
                var module = new RealIdentificationModule(Buffer, bytePtr + StartOffset, Length - bytePtr);
                Modules.Add(module);

                // Each module is taken as 8 bytes plus 6 per submodule. For example, two modules
                // with 1 and 3 submodules put NumberOfBytes at 6 + 14 + 26 = 46.
                bytePtr += 8 + (6 * module.NumberOfSubmodules);
            }

            NumberOfBytes = bytePtr;
        }
    }
}
