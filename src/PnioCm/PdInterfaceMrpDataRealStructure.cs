/*
 * Exposes MRP interface data as read-on-access properties. The constructor parses nothing, so each
 * getter reads the buffer at a fixed offset when called. MrpDomainName calls MrpLengthDomainName
 * to learn how many bytes to decode. The block header is parsed on first use and cached.
 */
using System.Linq;
using System.Text;

namespace PcapDotNet.Packets.PnioCm
{
    public class PdInterfaceMrpDataRealStructure : Datagram
    {
        private IodBlockHeader blockHeader;

        public PdInterfaceMrpDataRealStructure(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        #region properties

        public IodBlockHeader BlockHeader
        {
            get
            {
                if (this.blockHeader == null)
                {
                    this.blockHeader = new IodBlockHeader(Buffer, StartOffset + Offset.BlockHeader, IodBlockHeader.Size);
                }

                return this.blockHeader;
            }
        }

        /// <summary>
        /// Reads 16 bytes from offset 8, covering bytes 8-23 and ending where MrpRole begins.
        /// </summary>
        public byte[] MrpDomainUuid
        {
            get
            {
                return this.ReadBytes(Offset.MrpDomainUuid, 16); ;
            }
        }

        public int MrpRole
        {
            get
            {
                return ReadUShort(Offset.MrpRole, Endianity.Big);
              
            }
        }
        public int MrpVersion
        {
            get
            {
                return ReadUShort(Offset.MrpVersion, Endianity.Big);

            }
        }
        public int MrpLengthDomainName
        {
            get
            {
                return ReadBytes(Offset.MrpLengthDomainName, 1).First();
            }
        }
        public string MrpDomainName
        {
            get
            {
                // The length byte limits the name to 0-255 bytes. The name is decoded again on
                // every call.
                return Encoding.UTF8.GetString(ReadBytes(Offset.MrpDomainName, MrpLengthDomainName));
            }
        }

        #endregion

        private static class Offset
        {
            public const int BlockHeader = 0;
            public const int MrpDomainUuid = BlockHeader + 8;
            /// <summary>
            /// Traced offsets: MrpRole 24, MrpVersion 26, MrpLengthDomainName 28, MrpDomainName 29.
            /// </summary>
            public const int MrpRole = BlockHeader + 24;
            public const int MrpVersion = MrpRole + 2;
            public const int MrpLengthDomainName = MrpVersion + 2;
            public const int MrpDomainName = MrpLengthDomainName + 1;
        }
    }
}
