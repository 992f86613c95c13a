/*
 * Splits a PTCP delay follow-up response body into three views at fixed offsets: a header from
 * byte 0, a delay parameter block from byte 20 and an end block from byte 28. Each view is created
 * on first access over the shared buffer and cached.
 */
using System;

namespace PcapDotNet.Packets.PnPtcp {
    public class PnPtcpDelayFuRes : Datagram {

        private static class Offset {
            public const int Header = 0;
            public const int DelayParameter = 20;
            public const int End = 28;
        }

        private PnPtcpHeader header;
        private PnPtcpDelayParameter delayParameter;
        private PnPtcpEnd end;

        internal PnPtcpDelayFuRes(byte[] buffer, int offset, int length) : base(buffer, offset, length){}

        public PnPtcpHeader Header {
            get {
                // The header view gets the whole length, so its range overlaps the blocks that
                // follow it.
                if (header == null) {
                    header = new PnPtcpHeader(this.Buffer, StartOffset, Length);
                }
                return header;
            } 
        }

        public PnPtcpDelayParameter DelayParameter {
            get {
                if (delayParameter == null) {
                    // Each later block gets the length left from its offset onward. For example, a
                    // 40-byte body gives the parameter block 20 bytes and the end block 12.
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
