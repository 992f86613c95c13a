/*
 * Serializes a connection-manager request or response. It writes a 4-byte status or maximum, a
 * 4-byte length and the three-int array, then whichever optional blocks are set, in a fixed order.
 * Write takes the byte order for those leading items from a preceding RpcLayer and uses big-endian
 * otherwise. Nested blocks are always written big-endian. Length reports whatever ArLength was set
 * to, and WriteBytes never computes it, so the caller must size it to cover everything written.
 */
using System;
using System.Collections.Generic;
using PcapDotNet.Packets.Rpc;
using System.Linq;

namespace PcapDotNet.Packets.PnioCm
{
    public class PnioArLayer : Layer
    {
        /// <summary>
        /// Backs both ArLength and Length. If it is left at 0, GetBytes allocates an empty array
        /// and the first write fails.
        /// </summary>
        private int length;
        public PnioCmStatus Status { get; set; }

        public uint ArgsMaximum { get; set; }

        public uint ArgsLength { get; set; }

        public PnioCmArray Array { get; set; }

        public PnioArBlockReqStructure ArReqHeader { get; set; }
        public PnioReadReqHeader ReadReqHeader { get; set; }

        /// <summary>
        /// Each key's Write output is followed directly by that entry's raw data bytes.
        /// </summary>
        public Dictionary<PnioWriteReqHeader, byte[]> WriteReqHeaders { get; set; }

        public PnioReleaseReq ReleaseReq { get; set; }

        public IList<PnioIoCrBlockReqStructure> PnioIoCrBlockReq { get; set; }

        public IList<PnioExpSubmoduleBlockReqStructure> PnioExpSubmodulesReq { get; set; }

        public PnioAlarmCrBlockReqStructure PnioAlarmCrBlockReq { get; set; }
        public PnioControlReq PnioControlReq { get; set; }

        public PnioControlRes PnioControlRes { get; set; }

        public PnioSrInfoBlockReqStructure PnioSrInfoBlockReq { get; set; }

        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer)
        {
            if (previousLayer is RpcLayer rpcLayer)
            {
                // An RPC layer declaring little-endian integers yields Endianity.Small. Any other
                // representation yields big-endian.
                var endianity = rpcLayer.DataRepresentation.IntegerRepresentation == RpcByteOrder.LittleEndian ? Endianity.Small : Endianity.Big;
                WriteBytes(buffer, startOffset, endianity);
            }
            else
            {
                WriteBytes(buffer, startOffset, Endianity.Big);
            }
        }

        /// <summary>
        /// The leading fields are always little-endian here, whatever an RPC layer would choose.
        /// </summary>
        public byte[] GetBytes()
        {
            var buffer = new byte[Length];
            WriteBytes(buffer, 0, Endianity.Small);
            return buffer;
        }

        public void WriteBytes(byte[] buffer, int startOffset, Endianity endianity)
        {
            // b is the running offset, and each nested Write returns the position where the next
            // item starts.
            var b = startOffset;

            // Write status, or ARGSMaximum when no status is set
            if (Status != null)
            {
                buffer.Write(b, Status.Status, endianity);
                b += 4;
            }
            else
            {
                buffer.Write(b, ArgsMaximum, endianity);
                b += 4;
            }

            // Write ARGSLength
            buffer.Write(b, ArgsLength, endianity);
            b += 4;

            // Write Array
            b = Array.Write(buffer, b, endianity);

            // Write ARBlockReqHeader
            if (ArReqHeader != null)
            {
                // The IOCR, expected-submodule, alarm and SR info blocks are written only inside
                // this branch. Without ArReqHeader they are skipped even when set.
                b = ArReqHeader.Write(buffer, b, Endianity.Big);

                // Write IOCRReqBlocks
                if (PnioIoCrBlockReq != null)
                {
                    foreach (var req in PnioIoCrBlockReq)
                    {
                        b = req.Write(buffer, b, Endianity.Big);
                    }
                }

                // Write ExpSubmoduleReqBlocks
                if (PnioExpSubmodulesReq != null)
                {
                    foreach (var req in PnioExpSubmodulesReq)
                    {
                        b = req.Write(buffer, b, Endianity.Big);
                    }
                }

                // Write AlarmCrBlockReq
                if (PnioAlarmCrBlockReq != null)
                {
                    b = PnioAlarmCrBlockReq.Write(buffer, b, Endianity.Big);
                }

                // Write pNIO SR info block request
                if (PnioSrInfoBlockReq != null)
                {
                    b = PnioSrInfoBlockReq.Write(buffer, b, Endianity.Big);
                }
            }

            // write read Req header
            if (ReadReqHeader != null)
            {
                // The remaining blocks are independent of ArReqHeader and follow in this fixed
                // order.
                b = ReadReqHeader.Write(buffer, b, Endianity.Big);
            }

            // Write release request header
            if (ReleaseReq != null)
            {
                 b = ReleaseReq.Write(buffer, b, Endianity.Big);
            }

            // Write PNIOControl Req header
            if (PnioControlReq != null)
            {
                b = PnioControlReq.Write(buffer, b, Endianity.Big);
            }

            // Write PNIOControl Res header
            if (PnioControlRes != null)
            {
                b = PnioControlRes.Write(buffer, b, Endianity.Big);
            }

            // Write write req header(s)
            if (WriteReqHeaders != null)
            {
                foreach (var header in WriteReqHeaders)
                {
                    b = header.Key.Write(buffer, b, Endianity.Big);

                    // dl counts the data bytes plus padding, so the loop below can stop at a
                    // multiple of four.
                    var dl = header.Value.Length;

                    foreach (var byt in header.Value)
                    {
                        buffer.Write((b), (byt));
                        b++;
                    }

                    // Zero-pads each entry's data to four bytes, except the entry whose key
                    // matches the last one. For example, two 5-byte entries get 5 + 3 and then 5
                    // bytes.
                    while (dl % 4 != 0 && WriteReqHeaders.LastOrDefault().Key != header.Key)
                    {
                        buffer.Write((b), (byte)0);
                        dl++;
                        b++;
                    }

                }
            }
        }

        /// <summary>
        /// ArLength is the only way to set what Length reports.
        /// </summary>
        public int ArLength
        {
            get { return this.length; }
            set { this.length = value; }
        }

        public override int Length => this.length;

        /// <summary>
        /// Two layers are equal only if they are the same instance.
        /// </summary>
        public override bool Equals(Layer other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
