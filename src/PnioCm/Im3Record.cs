/*
 * Holds the IM3 descriptor text. It is either parsed from a 54-byte UTF-8 field after the header,
 * or created empty with a default header for writing. Write emits the header and the descriptor,
 * space-padded or truncated to 54 bytes, and GetBytes allocates the matching 60 bytes. The setter
 * keeps only printable ASCII, so each character written takes one byte.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IM3 record.
    /// </summary>
    public class Im3Record : Datagram
    {
        private string imDescriptor;

        public Im3Record(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public Im3Record() : base(new byte[] { }, 0, 0)
        {
            BlockHeader = new IodBlockHeader((ushort)CmBlockType.Im3, 56, 1, 0);
            ImDescriptor = string.Empty;
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int ImDescriptor = 6;
        }

        public IodBlockHeader BlockHeader { get; set;  }

        public string ImDescriptor
        {
            get
            {
                return imDescriptor;
            }
            set
            {
                // No trimming is done here; only parsed text is trimmed.
                imDescriptor = CleanInput(value);
            }
        }

        private void ParseBlocks()
        {
            BlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            ImDescriptor = ValidateString(Encoding.UTF8.GetString(ReadBytes(Offset.ImDescriptor, 54)));
        }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            var length = 54;
            offset = BlockHeader.Write(buffer, offset, endianity);
            byte[] temp = new byte[] { };
            if (!string.IsNullOrEmpty(ImDescriptor))
                temp = Encoding.UTF8.GetBytes(ImDescriptor);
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

        /// <summary>
        /// NULs are already spaces after CleanInput, so Trim removes trailing NUL padding.
        /// </summary>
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
    }
}
