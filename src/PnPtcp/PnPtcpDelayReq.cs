/*
 * Splits a PTCP delay request body into a header at byte 0, a delay parameter block at byte 20 and
 * an end block at byte 28. It uses the same layout as the follow-up response, and each view is
 * built over the shared buffer on first access and then reused.
 */
using System;

namespace PcapDotNet.Packets.PnPtcp {
    public class PnPtcpDelayReq : Datagram {

        private static class Offset {
            public const int Header = 0;
            public const int DelayParameter = 20;
            public const int End = 28;
        }

        private PnPtcpHeader header;
        private PnPtcpDelayParameter delayParameter;
        private PnPtcpEnd end;

        internal PnPtcpDelayReq(byte[] buffer, int offset, int length) : base(buffer, offset, length) { }

        public PnPtcpHeader Header {
            get {
                // The header is given the full length, overlapping the blocks after it.
                if (header == null) {
                    header = new PnPtcpHeader(this.Buffer, StartOffset, Length);
                }
                return header;
            }
        }

        public PnPtcpDelayParameter DelayParameter {
            get {
                if (delayParameter == null) {
                    // Later blocks receive whatever length remains past their offset. A body
                    // shorter than that offset gives a negative length.
                    delayParameter = new PnPtcpDelayParameter(this.Buffer, StartOffset + Offset.DelayParameter, Length - Offset.DelayParameter);
                }
                return delayParameter;
            }
        }

        public PnPtcpEnd End {
            get {
                if (end == null) {
                    end = new PnPtcpEnd(this.Buffer, StartOffset + Offset.End, Length - Offset.End);
                }
                return end;
            }
        }
    }
}
