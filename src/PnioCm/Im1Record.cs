/*
 * Holds IM1 tag data in both directions. The buffer constructor parses a header and two
 * fixed-width text fields, while the parameterless constructor builds an empty record with a
 * default header for writing. Write emits the header, then the function and location tags
 * space-padded to 32 and 22 bytes; GetBytes allocates 60 bytes (6 + 32 + 22) for this. Both
 * setters keep only printable ASCII, so every character written back takes a single byte.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IM1 record.
    /// </summary>
    public class Im1Record : Datagram
    {
        private string imTagFunction;
        private string imTagLocation;

        public Im1Record(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public Im1Record() : base(new byte[] { }, 0, 0)
        {
            BlockHeader = new IodBlockHeader((ushort)CmBlockType.Im1, 56, 1, 0);
            ImTagFunction = string.Empty;
            ImTagLocation = string.Empty;
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int ImTagFunction = 6;
            public const int ImTagLocation = 38;
        }

        public IodBlockHeader BlockHeader { get; set;  }

        public string ImTagFunction
        {
            get
            {
                return imTagFunction;
            }
            set
            {
                // Filters without trimming, so any leading or trailing spaces set by a caller are
                // kept.
                imTagFunction = CleanInput(value);
            }
        }

        public string ImTagLocation
        {
            get
            {
                return imTagLocation;
            }
            set
            {
                imTagLocation = CleanInput(value);
            }
        }

        private void ParseBlocks()
        {
            BlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            // Unlike text passed to the setters, parsed text is also stripped of NULs and trimmed,
            // so trailing padding disappears.
            ImTagFunction = ValidateString(Encoding.UTF8.GetString(ReadBytes(Offset.ImTagFunction, 32)));
            ImTagLocation = ValidateString(Encoding.UTF8.GetString(ReadBytes(Offset.ImTagLocation, 22)));
        }

        private string ValidateString(string originalString)
        {
            return CleanInput(originalString).Replace("\0", string.Empty).Trim();
        }

        private string CleanInput(string strIn)
        {
            try
            {
                return Regex.Replace(strIn, @"[^\x20-\x7E]", " ", RegexOptions.None, TimeSpan.FromSeconds(1.5));
            }
            catch (RegexMatchTimeoutException)
            {
                return String.Empty;
            }
        }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            offset = BlockHeader.Write(buffer, offset, endianity);

            offset = WriteString(buffer, offset, ImTagFunction, 32);

            offset = WriteString(buffer, offset, ImTagLocation, 22);

            return offset;
        }

        /// <summary>
        /// Copies the string's UTF-8 bytes and pads with spaces to exactly length bytes; longer
        /// text is cut off. Example: "Pump" with length 32 writes 4 letters and 28 spaces, and the
        /// method returns offset + 32.
        /// </summary>
        private int WriteString(byte[] buffer, int offset, string originalString, int length)
        {
            byte[] temp = new byte[] { };
            if (!string.IsNullOrEmpty(originalString))
                temp = Encoding.UTF8.GetBytes(originalString);
            for (int i = 0; i < length; i++)
            {
                if (temp.Length > i)
                    buffer.Write(offset, temp[i]);
                else
                    buffer.Write(offset, (byte)0x20);
                offset++;
            }

            return offset;
        }

        public byte[] GetBytes()
        {
            byte[] buffer = new byte[60];
            Write(buffer, 0, Endianity.Big);
            return buffer;
        }
    }
}
