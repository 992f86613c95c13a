/*
 * Decodes a four-byte software revision at construction: a one-character prefix followed by three
 * version bytes. SoftwareRevision formats them as the prefix followed by the three numbers joined
 * with dots. It returns an empty string when the prefix byte is zero.
 */
using System.Text;

namespace PcapDotNet.Packets.PnioCm
{
    public class ImSoftwareRevision : Datagram
    {
        /// <summary>
        /// The raw prefix byte is kept so that SoftwareRevision can test it numerically instead of
        /// testing the decoded string.
        /// </summary>
        private byte prefixByte; 

        /// <summary>
        /// Initializes a new instance of the <see cref="ImSoftwareRevision"/> class.
        /// </summary>
        /// <param name="buffer">The buffer the datagram will read from.</param>
        /// <param name="offset">The offset in the buffer the datagram will start reading from.</param>
        /// <param name="length">The length in bytes the datagram can read from the buffer.</param>
        public ImSoftwareRevision(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Prefix 
        /// </summary>
        public string Prefix { get; private set; }

        /// <summary>
        /// Functional enhancement
        /// </summary>
        public byte FunctionalEnhancement { get; private set; }

        /// <summary>
        /// Bug fix
        /// </summary>
        public byte BugFix { get; private set; }

        /// <summary>
        /// Internal change
        /// </summary>
        public byte InternalChange { get; private set; }

        /// <summary>
        /// Software revision
        /// </summary>
        public string SoftwareRevision { get 
        {
            // Example: prefix "V" with bytes 2, 1 and 0 gives "V2.1.0".
            string softwareRevision = string.Format("{0}{1}.{2}.{3}", this.Prefix, this.FunctionalEnhancement, this.BugFix, this.InternalChange);
            // A zero prefix byte gives an empty result even when the three numbers are nonzero.
            if (prefixByte > 0x00)
            {
                return softwareRevision;
            }

            return string.Empty;
        } }

        private void ParseBlocks()
        {
            prefixByte = Buffer.ReadByte(Offset.Prefix);
            // Exactly one byte is decoded as UTF-8, so Prefix is always a single character. A byte
            // above 0x7F decodes to the replacement character.
            this.Prefix = Encoding.UTF8.GetString(Buffer, Offset.Prefix, 1);
            this.FunctionalEnhancement = Buffer.ReadByte(Offset.FunctionalEnhancement);
            this.BugFix = Buffer.ReadByte(Offset.BugFix);
            this.InternalChange = Buffer.ReadByte(Offset.InternalChange);
        }   

        private static class Offset
        {
            public const int Prefix = 0;
            public const int FunctionalEnhancement = 1;
            public const int BugFix = 2;
            public const int InternalChange = 3;
        }
    }
}
