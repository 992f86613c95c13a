/*
 * Parses one endpoint map entry at construction, using a running offset counted from the entry's
 * start. It reads a 16-byte object UUID, skips a 4-byte tower pointer, then reads a
 * length-prefixed UTF-8 annotation padded to a 4-byte boundary, two 32-bit lengths and a floor
 * count. That many EpmFloor records follow, laid end to end, and each floor's FloorLength moves
 * the offset on to the next one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PcapDotNet.Packets.Rpc;


namespace PcapDotNet.Packets.Epm
{
    public class EpmEntry : Datagram
    {
        public EpmEntry(byte[] buffer, int offset, int length,Endianity endianity)
            : base(buffer, offset, length)
        {
            ParseBlocks(endianity);
        }

        /// <summary>
        /// The UUID of an object that describes a DCE RPC server's protocol tower 
        /// </summary>
        public RpcObjectUuid Object { get; private set; }

        public UInt16 TargetPort { get; private set; }

        public UInt32 AnnotationOffset { get; private set; }

        public UInt32 AnnotationLength { get; private set; }

        public String Annotation { get; private set; }
        public UInt32 Length1 { get; private set; }

        public UInt32 Length2 { get; private set; }
        public UInt16 NumberOfFloors { get; private set; }

        public List<EpmFloor> Floors { get; private set; }

        private void ParseBlocks(Endianity endianity)
        {
            Floors = new List<EpmFloor>();
            int offset = 0;
            
            Object = new RpcObjectUuid(ReadBytes(offset, 16), endianity);
            offset += 16;
            
            offset += 4; // Tower Pointer

            // Annotation
            AnnotationOffset = ReadUInt(offset, endianity);
            offset += 4;
            AnnotationLength = ReadUInt(offset, endianity);
            offset += 4;
            Annotation = Encoding.UTF8.GetString(ReadBytes(offset, (int) AnnotationLength));
            // The annotation is followed by padding to a multiple of 4: a length of 5 moves the
            // offset by 5 + 3 = 8, while a length of 8 moves it by exactly 8.
            offset += (int) AnnotationLength + GetPadding((int) AnnotationLength);

            Length1 = ReadUInt(offset, endianity);
            offset += 4;
            Length2 = ReadUInt(offset, endianity);
            offset += 4;

            // The floor count is always read little-endian, whatever byte order the caller passed.
            NumberOfFloors = ReadUShort(offset, Endianity.Small);
            offset += 2;

            for (int i = 0; i < NumberOfFloors; i++)
            {
                // EpmFloor takes an absolute position in Buffer, so StartOffset is added back; its
                // length is whatever remains of this entry.
                EpmFloor floor = new EpmFloor(Buffer, offset + StartOffset, Length - offset, endianity);
                Floors.Add(floor);
                offset += floor.FloorLength;
            }
        }

        private int GetPadding(int offset)
        {
            return (4 - offset % 4) % 4;
        }
    }
}
