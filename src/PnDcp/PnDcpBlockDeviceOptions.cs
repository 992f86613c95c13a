/*
 * Parses a device options block lazily. The constructor only stores the header values and the
 * payload. On first use, the Options getter walks the payload in two-byte steps and builds a list
 * of option/suboption pairs. BlockInfo is read from the payload on every access rather than
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PcapDotNet.Packets.PnDcp
{
    public class PnDcpBlockDeviceOptions : Datagram
    {
        /// <summary>
        /// Cached result of the Options getter; it stays null until the first call.
        /// </summary>
        private List<PnDcpBlockDeviceOption> options;

        internal PnDcpBlockDeviceOptions(DcpOption option, byte suboption, ushort dcpBlockLength, byte[] payload)
            : base(payload, 0, payload.Length)
        {
            Option = option;
            Suboption = suboption;
            DcpBlockLength = dcpBlockLength;
        }

        public DcpOption Option { get; set; }
        public byte Suboption { get; set; }
        public ushort DcpBlockLength { get; set; }
        public ushort BlockInfo
        {
            get
            {
                return ReadUShort(Offset.BlockInfo, Endianity.Big);
            }
        }
        public List<PnDcpBlockDeviceOption> Options
        {
            get
            {
                try
                {
                    // Parsing runs once; after that the cached list is returned, even if the first
                    // run stopped part way.
                    if (options == null)
                    {
                        var offset = Offset.DeviceProperties;

                        // The list is assigned before the loop, so if a read throws, the empty
                        // catch below leaves the pairs read so far in place and they are returned.
                        Options = new List<PnDcpBlockDeviceOption>();
                        // Each pair is one option byte followed by one suboption byte; with
                        // DcpBlockLength 8 the loop reads at 2/3, 4/5 and 6/7 and yields three
                        // pairs.
                        while (offset < DcpBlockLength)
                        {
                            byte option = ReadBytes(offset, 1).FirstOrDefault();
                            offset++;
                            byte suboption = ReadBytes(offset, 1).FirstOrDefault();
                            offset++;

                            Options.Add(new PnDcpBlockDeviceOption((DcpOption)option, suboption));
                        }
                    }
                }
                catch (Exception)
                {
                }
                return options;
            }
            private set
            {
                options = value;
            }
        }

        private static class DataLength
        {
            public const int Option = sizeof(byte);
        }

        private static class Offset
        {
            public const int BlockInfo = 0;
            public const int DeviceProperties = BlockInfo + sizeof(ushort);
        }
    }
}
