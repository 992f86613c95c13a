/*
 * Read-only view of identification and asset-management data: a unique identifier, location,
 * annotation, order ID, hardware and software revisions, serial number, and device and type
 * identification.
 */
using System;
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
        // 2.9.3.5.1
        public interface IAmInfo
        {
            RpcObjectUuid ImUniqueIdentifier { get; }
            AmLocation AmLocation { get; }
            String ImAnnotation { get; }
            String ImOrderId { get; }
            String AmSoftwareRevision { get; }
            String AmHardwareRevision { get; }
            String ImSerialNumber { get; }
            ImSoftwareRevision ImSoftwareRevision { get; }
            AmDeviceIdentification AmDeviceIdentification { get; }
            /// <summary>
            /// Type identification and hardware revision are exposed as raw integers, not as enum
            /// types.
            /// </summary>
            UInt32 AmTypeIdentification { get; }
            UInt16 ImHardwareRevision { get; }
        }
}
