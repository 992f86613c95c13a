/*
 * Reads the entry count of an AR data info block from its first two bytes in big-endian order, and
 * sets up ArDataInfos as an empty list during parsing.
 */
using System;
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Class representing the AR data info. Type 0x201b.
    /// </summary>
    public class ArDataInfoBlockStructure : Datagram
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ArDataInfoBlockStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            this.ParseBlocks();
        }

        /// <summary>
        /// Gets the NumberOfEntries.
        /// </summary>
        public int NumberOfEntries { get; private set; }

        public List<ArDataInfoStructure> ArDataInfos { get; private set; }

        private void ParseBlocks()
        {
            this.NumberOfEntries = this.ReadUShort(Offset.NumberOfEntries, Endianity.Big);
            this.ArDataInfos = new List<ArDataInfoStructure>();
        }

        private int GetPadding(int offset)
        {
            // Returns the number of bytes needed to reach the next multiple of 4. The outer % 4
            // turns an already aligned offset into 0, so 6 gives 2, 9 gives 3 and 8 gives 0.
            return (4 - (offset % 4)) % 4;
        }

        /// <summary>
        /// Static class representing the length of the datastructure parameters.
        /// </summary>
        private static class Offset
        {
            public const int NumberOfEntries = 0;
            public const int Data = 4;
        }
    }
}
