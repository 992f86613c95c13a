/*
 * Holds the IM2 date text. It is either parsed from a 16-byte UTF-8 field after the 6-byte header,
 * or created with a default header and date for writing. Write emits the header and the date
 * padded with spaces to 16 bytes, and GetBytes sizes its buffer at 22 bytes (6 + 16).
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// IM2 record.
    /// </summary>
    public class Im2Record : Datagram
    {
        public Im2Record(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        public Im2Record() : base(new byte[] { }, 0, 0)
        {
            BlockHeader = new IodBlockHeader((ushort)CmBlockType.Im2, 18, 1, 0);
            ImDate = "2000-01-01";
        }

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int ImDate = 6;
        }

        public IodBlockHeader BlockHeader { get; set;  }

        /// <summary>
        /// The setter does not filter the text; Write takes its UTF-8 bytes as they are and cuts
        /// them at 16.
        /// </summary>
        public string ImDate { get; set;  }

        public void ParseBlocks()
        {
            BlockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
            // Non-printable characters become spaces, and the surrounding padding is trimmed.
            ImDate = ValidateString(Encoding.UTF8.GetString(ReadBytes(Offset.ImDate, 16)));
        }

        public int Write(byte[] buffer, int offset, Endianity endianity)
        {
            var length = 16;
            offset = BlockHeader.Write(buffer, offset, endianity);
            byte[] temp = new byte[] { };
            if (!string.IsNullOrEmpty(ImDate))
                temp = Encoding.UTF8.GetBytes(ImDate);
            // Example: a 10-character date writes 10 bytes and 6 spaces, and the method returns
            // offset + 16.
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

        public byte[] GetBytes()
        {
            byte[] buffer = new byte[22];
            Write(buffer, 0, Endianity.Big);
            return buffer;
        }
    }
}
