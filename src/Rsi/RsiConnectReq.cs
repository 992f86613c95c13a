/*
 * Parses and writes a connect request body. The body is a 12-byte header (response max length,
 * vendor, device and instance IDs, an interface byte and one reserved byte) followed by a run of
 * IOD blocks. The parsing constructor reads the header and then walks the blocks, storing each
 * recognised type in its property. IOCR and expected-submodule blocks collect in lists, while for
 * each other type only the last block seen is kept. The parameterless constructor parses nothing,
 * so every property stays null or zero until set. Write emits the header and then the non-null
 * blocks in a fixed order, returning the offset just past the last byte.
 */
using System;
using System.Collections.Generic;
using PcapDotNet.Packets.PnioCm;

namespace PcapDotNet.Packets.Rsi
{
    public class RsiConnectReq : Datagram
    {
        private static class Offset
        {
            public const int RspMaxLength = 0;
            public const int VendorId = RspMaxLength + sizeof(uint);
            public const int DeviceId = VendorId + sizeof(ushort);
            public const int InstanceId = DeviceId + sizeof(ushort);
            public const int RsiInterface = InstanceId + sizeof(ushort);
            /// <summary>
            /// Payload is 12: four bytes for RspMaxLength, two each for the three IDs, then the
            /// interface byte and one reserved byte.
            /// </summary>
            public const int Payload = RsiInterface + sizeof(byte) + sizeof(byte);
        }


        public RsiConnectReq(byte[] buffer, int offset, int length) : base(buffer, offset, length)
        {
            ParseBlocks();
        }

        /// <summary>
        /// Builds an empty request for writing. The block lists are not created here, so they stay
        /// null unless assigned, which Write handles through its null checks.
        /// </summary>
        public RsiConnectReq() : base(new byte[0], 0, 0)
        {
        }

        private void ParseBlocks()
        {
            RspMaxLength = ReadUInt(Offset.RspMaxLength, Endianity.Big);
            VendorId = ReadUShort(Offset.VendorId, Endianity.Big);
            DeviceId = ReadUShort(Offset.DeviceId, Endianity.Big);
            InstanceId = ReadUShort(Offset.InstanceId, Endianity.Big);
            RsiInterface = (RsiInterfaceType)ReadByte(Offset.RsiInterface);

            var connectReqOffset = Offset.Payload;
            var length = Length;

            PnioIoCrBlockReq = new List<PnioIoCrBlockReqStructure>();
            PnioExpSubmodulesReq = new List<PnioExpSubmoduleBlockReqStructure>();

            // The walk continues while a full block header still fits. A block spans BlockLength
            // plus 4 bytes: for example, a block at offset 12 with BlockLength 60 covers 64 bytes,
            // and the next one starts at 76.
            while (connectReqOffset + IodBlockHeader.Size <= length)
            {
                var header = new IodBlockHeader(Buffer, StartOffset + connectReqOffset, IodBlockHeader.Size);
                // A block whose stated span runs past the end of the datagram stops the walk, and
                // blocks parsed before it stay set. The sum is done in 64-bit arithmetic before
                // the comparison.
                if ((long)header.BlockLength + 4 > length - connectReqOffset)
                    break;

                // Block types that are not listed are not errors; the advance below simply steps
                // over them.
                switch((CmBlockType)header.BlockType) {
                    case CmBlockType.ArBlockReq:
                        PnioArBlockReq = new PnioArBlockReqStructure(Buffer, StartOffset + connectReqOffset, (int)header.BlockLength + 4);
                        break;
                    case CmBlockType.IoCrBlockReq:{
                        var pnioIoCrBlockReq = new PnioIoCrBlockReqStructure(Buffer, StartOffset + connectReqOffset, (int)header.BlockLength + 4);
                        PnioIoCrBlockReq.Add(pnioIoCrBlockReq);
                        break;
                    }
                    case CmBlockType.AlarmCrBlockReq:
                        PnioAlarmCrBlockReq = new PnioAlarmCrBlockReqStructure(Buffer, StartOffset + connectReqOffset, (int)header.BlockLength + 4);
                        break;
                    case CmBlockType.SrInfoBlock:
                        PnioSrInfoBlockReq = new PnioSrInfoBlockReqStructure(Buffer, StartOffset + connectReqOffset, (int)header.BlockLength + 4);
                        break;
                    case CmBlockType.ExpectedSubmoduleBlockReq:{
                        var expSubmodReq = new PnioExpSubmoduleBlockReqStructure(Buffer, StartOffset + connectReqOffset, (int)header.BlockLength + 4);
                        PnioExpSubmodulesReq.Add(expSubmodReq);
                        break;
                    }
                }

                // Advances past the whole block, header included, so the next iteration reads the
                // following header.
                connectReqOffset += (int)header.BlockLength + 4;

            }
        }

        public uint RspMaxLength { get; set; }
        public ushort VendorId { get; set; }
        public ushort DeviceId { get; set; }
        public ushort InstanceId { get; set; }
        public RsiInterfaceType RsiInterface { get; set; }
        public PnioArBlockReqStructure PnioArBlockReq
        {
            get => pnioArBlockReq;
            set => pnioArBlockReq = value;
        }

        public IList<PnioIoCrBlockReqStructure> PnioIoCrBlockReq
        {
            get => pnioIoCrBlockReq;
            set => pnioIoCrBlockReq = value;
        }

        public IList<PnioExpSubmoduleBlockReqStructure> PnioExpSubmodulesReq
        {
            get => pnioExpSubmodulesBlockReq;
            set => pnioExpSubmodulesBlockReq = value;
        }

        public PnioAlarmCrBlockReqStructure PnioAlarmCrBlockReq
        {
            get => pnioAlarmCrBlockReq;
            set => pnioAlarmCrBlockReq = value;
        }

        private PnioArBlockReqStructure pnioArBlockReq;
        private IList<PnioIoCrBlockReqStructure> pnioIoCrBlockReq;
        private IList<PnioExpSubmoduleBlockReqStructure> pnioExpSubmodulesBlockReq;
        private PnioAlarmCrBlockReqStructure pnioAlarmCrBlockReq;
        private IodReadResHeader readResHeader;
        private PnioSrInfoBlockReqStructure pnioSrInfoBlockReq;
        public PnioSrInfoBlockReqStructure PnioSrInfoBlockReq
        {
            get => pnioSrInfoBlockReq;
            set => pnioSrInfoBlockReq = value;
        }

        /// <summary>
        /// The numeric header fields use the endianity that is passed in, but every block is
        /// written big-endian whatever is passed. Blocks go out as the AR block, all IOCR blocks,
        /// all expected-submodule blocks, the alarm CR block and then the SR info block, which need
        /// not match the order they were received in.
        /// </summary>
        public int Write(byte[] buffer, int startOffset, Endianity endianity)
        {
            int bufferOffset = startOffset;
            buffer.Write(bufferOffset, RspMaxLength, endianity);
            bufferOffset += 4;
            buffer.Write(bufferOffset, VendorId, endianity);
            bufferOffset += 2;
            buffer.Write(bufferOffset, DeviceId, endianity);
            bufferOffset += 2;
            buffer.Write(bufferOffset, InstanceId, endianity);
            bufferOffset += 2;
            buffer.Write(bufferOffset, (byte)RsiInterface);
            bufferOffset += 1;
            // Writes the reserved byte as zero, filling the sixth header byte that Offset.Payload
            // counts.
            buffer.Write(bufferOffset, (byte)0);
            bufferOffset += 1;

            if (PnioArBlockReq != null)
            {
                bufferOffset = PnioArBlockReq.Write(buffer, bufferOffset, Endianity.Big);
            }

            if (PnioIoCrBlockReq != null)
            {
                foreach (var ioCrBlockReq in PnioIoCrBlockReq)
                {
                    bufferOffset = ioCrBlockReq.Write(buffer, bufferOffset, Endianity.Big);
                }
            }

            if (PnioExpSubmodulesReq != null)
            {
                foreach (var expSubmoduleReq in PnioExpSubmodulesReq)
                {
                    bufferOffset = expSubmoduleReq.Write(buffer, bufferOffset, Endianity.Big);
                }
            }

            if (PnioAlarmCrBlockReq != null)
            {
                bufferOffset = PnioAlarmCrBlockReq.Write(buffer, bufferOffset, Endianity.Big);
            }

            if (PnioSrInfoBlockReq != null)
            {
                bufferOffset = PnioSrInfoBlockReq.Write(buffer, bufferOffset, Endianity.Big);
            }

            return bufferOffset;
        }
    }
}
