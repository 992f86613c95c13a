/*
 * Splits a PTCP delay response body into five views at fixed offsets: header, delay parameter,
 * port parameter, port time and end block. Each is created over the shared buffer the first time
 * it is read and cached. Compared with the request, the response inserts the two port blocks,
 * which pushes the end block from 28 to 48.
 */
using System;

namespace PcapDotNet.Packets.PnPtcp {
    public class PnPtcpDelayRes : Datagram {

        private static class Offset {
            public const int Header = 0;
            public const int DelayParameter = 20;
            /// <summary>
            /// Offset gaps give the block sizes: delay parameter 8 bytes, port parameter 12 and
            /// port time 8.
            /// </summary>
            public const int PortParameter = 28;
            public const int PortTime = 40;
            public const int End = 48;
        }

        private PnPtcpHeader header;
        private PnPtcpDelayParameter delayParameter;
        private PnPtcpEnd end;
        private PnPtcpPortParameter portParameter;
        private PnPtcpPortTime portTime;

        internal PnPtcpDelayRes(byte[] buffer, int offset, int length) : base(buffer, offset, length){}

        public PnPtcpHeader Header {
            get {
                if (header == null) {
                    // The header spans the whole body, overlapping every later block.
                    header = new PnPtcpHeader(this.Buffer, StartOffset, Length);
                }
                return header;
            }
        }

        public PnPtcpDelayParameter DelayParameter {
            get {
                if (delayParameter == null) {
                    delayParameter = new PnPtcpDelayParameter(this.Buffer, StartOffset + Offset.DelayParameter, Length - Offset.DelayParameter);
                }
                return delayParameter;
            }
        }

        public PnPtcpPortParameter PortParameter {
            get {
                if (portParameter == null) {
                    // Each block's length runs to the end of the body. For example, a 56-byte body
                    // gives the port parameter 28 bytes, the port time 16 and the end block 8.
                    portParameter = new PnPtcpPortParameter(Buffer, StartOffset + Offset.PortParameter, Length - Offset.PortParameter);
                }
                return portParameter;
            }
        }

        public PnPtcpPortTime PortTime {
            get {
                if (portTime == null) {
                    portTime = new PnPtcpPortTime(Buffer, StartOffset + Offset.PortTime, Length - Offset.PortTime);
                }
                return portTime;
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
