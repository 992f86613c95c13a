/*
 * Writes an endpoint mapper lookup request while a packet is built. Write lays the fields down in
 * the order EpmReq reads them: inquiry type, object referent ID and UUID, interface referent ID,
 * UUID and versions, version option, handle and max entries. The byte order follows the preceding
 * RpcLayer's integer representation.
 */
using System;
using System.Linq;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.Epm
{
    public class EpmLayer : Layer
    {
        private int length;
        public uint InquiryType { get; set; }

        public EpmObject Object { get; set; }

        public EpmInterface Interface { get; set; }

        public uint VersionOption { get; set; }

        public byte[] Handle { get; set; }

        public uint MaxEntries { get; set; }


        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer,
                                   ILayer nextLayer)
        {
            int offset = startOffset;
            RpcLayer rpc = previousLayer as RpcLayer;
            // Big-endian is kept when the previous layer is null or is not an RpcLayer.
            Endianity endianity = Endianity.Big;
            if (rpc != null) {
                endianity = rpc.DataRepresentation.IntegerRepresentation == RpcByteOrder.LittleEndian
                                    ? Endianity.Small
                                    : Endianity.Big;
            }
            buffer.Write(offset, InquiryType, endianity);
            offset += 4;

            // Object, Interface and Handle must be set beforehand; a null one throws as soon as
            // its member is read.
            buffer.Write(offset, Object.ReferentId, endianity);
            offset += 4;
            // The UUID's Write returns the offset just past what it wrote, so the running offset
            // continues from there.
            offset = Object.Object.Write(buffer, offset, endianity);

            buffer.Write(offset, Interface.ReferentId, endianity);
            offset += 4;
            offset = Interface.Interface.Write(buffer, offset, endianity);
            buffer.Write(offset, Interface.VersionMajor, endianity);
            offset += 2;
            buffer.Write(offset, Interface.VersionMinor, endianity);
            offset += 2;


            buffer.Write(offset, VersionOption, endianity);
            offset += 4;

            foreach (byte b in Handle)
            {
                buffer.Write(offset, b);
                offset++;
            }

            buffer.Write(offset, MaxEntries, endianity);
            offset += 4;
        }

        public override int Length
        {
            // Fixed at 76 = 4 + 4 + 16 + 4 + 16 + 2 + 2 + 4 + 20 + 4, which matches Write when
            // each UUID takes 16 bytes and Handle has 20.
            get { return 76; }
        }

        public override bool Equals(Layer other)
        {
            EpmLayer otherLayer = other as EpmLayer;
            // Object and Interface go through object.Equals, and EpmObject and EpmInterface don't
            // override it, so they match only as the same instances. Handle is compared by
            // content, and two null handles count as equal.
            return otherLayer != null &&
                   InquiryType == otherLayer.InquiryType &&
                   Equals(Object, otherLayer.Object) &&
                   Equals(Interface, otherLayer.Interface) &&
                   VersionOption == otherLayer.VersionOption &&
                   (Handle == null
                        ? otherLayer.Handle == null
                        : otherLayer.Handle != null && Handle.SequenceEqual(otherLayer.Handle)) &&
                   MaxEntries == otherLayer.MaxEntries;
        }
    }

    /// <summary>
    /// A struct representing a client request for a specific object (for which the EPM service can lookup a 
    /// protocol tower that references the object (if any).
    /// </summary>
    public class EpmObject
    {
        public EpmObject(uint referentId, RpcObjectUuid uuid)
        {
            ReferentId = referentId;
            Object = uuid;
        }

        /// <summary>
        /// The referent ID for the object
        /// </summary>
        public uint ReferentId { get; private set; }

        /// <summary>
        /// A UUID of the object
        /// </summary>
        public RpcObjectUuid Object { get; private set; }

    }
}
