/*
 * Interprets a PROFINET frame as a two-byte big-endian frame id followed by a body, and exposes
 * that body through typed views chosen by the frame id. Each accessor reads the id and returns
 * null when it does not match. Otherwise it builds its view over the same buffer, starting two
 * bytes in and two bytes shorter, and keeps it in a field so later reads return that same object.
 * The three DCP accessors share one cached view through ResolveDcpDatagram.
 */
using PcapDotNet.Packets.Pnio;
using PcapDotNet.Packets.PnDcp;
using PcapDotNet.Packets.PnPtcp;
using PcapDotNet.Packets.Rsi;

namespace PcapDotNet.Packets.Pn
{
    public class PnDatagram : Datagram
    {
        private static class DataLength
        {
            /// <summary>
            /// Size of the frame id in bytes. Every body view starts this far into the datagram,
            /// and its length is reduced by the same amount.
            /// </summary>
            public const int FrameId = 2;
        }

        private static class Offset
        {
            public const int FrameId = 0;
        }

        /// <summary>
        /// Each field is filled the first time its matching accessor succeeds and is never cleared
        /// afterwards.
        /// </summary>
        private PnioCyclicDatagram cyclic;
        private PnDcpDatagram dcpDatagram;
        private PnPtcpDelayReq delayReq;
        private PnPtcpDelayRes delayRes;
        private PnPtcpDelayFuRes delayFuRes;
        private PnioAlarmDatagram alarm;
        private RsiDatagram rsi;

        internal PnDatagram(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
        }

        /// <summary>
        /// The raw id is cast to the enum, so a value with no named member still comes back. Tests
        /// below compare against specific members.
        /// </summary>
        public PnioFrameId FrameId
        {
            get
            {
                return (PnioFrameId) ReadUShort(Offset.FrameId, Endianity.Big);
            }
        }

        /// <summary>
        /// The same two bytes as a plain number, used where a range test is needed instead of a
        /// single named id.
        /// </summary>
        public ushort FrameIdUshort
        {
            get
            {
                return ReadUShort(Offset.FrameId, Endianity.Big);
            }
        }

        public PnioCyclicDatagram Cyclic
        {
            get
            {
                // Cyclic data covers the inclusive id range 0x0100 to 0xFBFF. For example, id
                // 0x8000 yields a cyclic view, while 0x00FF or 0xFC00 yields null.
                if (FrameIdUshort >= 0x0100 && FrameIdUshort <= 0xFBFF)
                {
                    if (this.cyclic == null)
                        this.cyclic = new PnioCyclicDatagram(Buffer, StartOffset + DataLength.FrameId, Length - DataLength.FrameId);

                    return this.cyclic;
                }
                return null;
            }
        }

        public PnDcpDatagram DcpIdentReq
        {
            get
            {
                // Returns the shared DCP view only for this one id. DcpIdentRes and DcpGetSet hand
                // out the same cached object for their own ids.
                if (FrameId == PnioFrameId.DcpIdentifyRequest)
                    return ResolveDcpDatagram();
                return null;
            }
        }

        public PnDcpDatagram DcpIdentRes
        {
            get
            {
                if (FrameId == PnioFrameId.DcpIdentifyResponse)
                    return ResolveDcpDatagram();
                return null;
            }
        }

        public PnDcpDatagram DcpGetSet
        {
            get
            {
                if (FrameId == PnioFrameId.DcpGetSet)
                    return ResolveDcpDatagram();
                return null;
            }
        }

        public PnPtcpDelayReq DelayReq
        {
            get
            {
                // Same lazy pattern as Cyclic, keyed on a single named id instead of a range.
                if (FrameId == PnioFrameId.DelayReq)
                {
                    if(this.delayReq == null)
                        this.delayReq = new PnPtcpDelayReq(Buffer, StartOffset + DataLength.FrameId, Length - DataLength.FrameId);

                    return this.delayReq;
                }
                return null;
            }
        }

        public PnPtcpDelayRes DelayRes
        {
            get
            {
                if (FrameId == PnioFrameId.DelayRes)
                {
                    if (this.delayRes == null)
                        this.delayRes = new PnPtcpDelayRes(Buffer, StartOffset + DataLength.FrameId, Length - DataLength.FrameId);

                    return this.delayRes;
                }
                return null;
            }
        }

        public PnPtcpDelayFuRes DelayFuRes
        {
            get
            {
                if (FrameId == PnioFrameId.DelayFuRes)
                {
                    if (this.delayFuRes == null)
                        this.delayFuRes = new PnPtcpDelayFuRes(Buffer, StartOffset + DataLength.FrameId, Length - DataLength.FrameId);

                    return this.delayFuRes;
                }
                return null;
            }
        }

        public PnioAlarmDatagram Alarm
        {
            get
            {
                // Both alarm priorities lead to the one cached alarm view.
                if (FrameId == PnioFrameId.AlarmLow || FrameId == PnioFrameId.AlarmHigh)
                {
                    if (this.alarm == null)
                        this.alarm = new PnioAlarmDatagram(Buffer, StartOffset + DataLength.FrameId, Length - DataLength.FrameId);
                    
                    return this.alarm;
                }
                return null;
            }

        }

        public RsiDatagram Rsi
        {
            get {
                if (FrameId == PnioFrameId.Rsi)
                {
                    // The null-coalescing assignment is the same build-once caching used by the
                    // other accessors.
                    this.rsi = this.rsi ?? new RsiDatagram(Buffer, StartOffset + DataLength.FrameId, Length - DataLength.FrameId);
                    return this.rsi;
                }
                return null;
            }
        }

        /// <summary>
        /// All three DCP frame ids share one cached datagram.
        /// </summary>
        private PnDcpDatagram ResolveDcpDatagram()
        {
            // Built by whichever DCP accessor matches first. A datagram has one frame id, so
            // sharing the field never mixes DCP kinds.
            if (this.dcpDatagram == null)
                this.dcpDatagram = new PnDcpDatagram(Buffer, StartOffset + DataLength.FrameId, Length - DataLength.FrameId);
            
            return this.dcpDatagram;
        }
    }
}
