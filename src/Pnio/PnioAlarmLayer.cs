/*
 * Carries one PnioAlarmDatagram as a layer behind an Ethernet header that asks for the Profinet
 * EtherType. Write hands the whole output to Alarm.Write, so the datagram's properties define the
 * bytes, and Length has to match what that call emits. A null Alarm writes nothing and reports
 * length 0. Finalize leaves the buffer untouched.
 */
using PcapDotNet.Packets.Ethernet;

namespace PcapDotNet.Packets.Pnio {
    public sealed class PnioAlarmLayer : Layer, IEthernetNextLayer {

        public PnioAlarmDatagram Alarm { get; set; }

        /// <summary>
        /// The order here mirrors Write: an acknowledgement (12 header + 22) gives 34, otherwise just
        /// the 12-byte header; a Status adds its 4 bytes to either. A null Alarm gives 0.
        /// </summary>
        public override int Length {
            get {
                if (Alarm != null) {
                    if (Alarm.AlarmAckLow != null) {
                        return Alarm.Status != null ? 38 : 34;
                    } else if (Alarm.AlarmAckHigh != null) {
                        return Alarm.Status != null ? 38 : 34;
                    } else if(Alarm.Status != null) {
                        return 16;
                    } else {
                        return 12;
                    }
                }
                return 0;
            }
        }

        public PnioAlarmLayer() {
        }

        /// <summary>
        /// Writes from startOffset; payloadLength and the neighbouring layers are not consulted.
        /// </summary>
        public override void Write(byte[] buffer, int startOffset, int payloadLength, ILayer previousLayer, ILayer nextLayer) {
            var offset = startOffset;

            if (Alarm != null) {
                offset = Alarm.Write(buffer, offset, Endianity.Big);
            }
        }

        private int GetPadding(int offset) {
            int padOffset = (4 - (offset % 4)) % 4;
            return padOffset;
        }

        public EthernetType PreviousLayerEtherType => EthernetType.Profinet;

        #region Public Override Methods & Properties

        public override void Finalize(byte[] buffer, int offset, int payloadLength, ILayer nextLayer) {
        }

        public override DataLinkKind? DataLink => DataLinkKind.Ethernet;

        public MacAddress? PreviousLayerDefaultDestination => null;

        public bool Equals(PnioAlarmLayer other) {
            return false;
        }

        public override bool Equals(Layer other) {
            return false;
        }

        public override int GetHashCode() {
            return 0;
        }

        public override string ToString() {
            return "Not Implemented";
        }

        #endregion

    }
}
