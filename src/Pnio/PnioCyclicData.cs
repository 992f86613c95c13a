namespace PcapDotNet.Packets.Pnio {
    /// <summary>
    /// Holds only the user data bytes; the status fields are never set.
    /// </summary>
    public class PnioCyclicData {
        private byte ioxs;
        private PnioIoxs ioxStatus;
        private byte[] userData;

        internal PnioCyclicData(byte[] userData) {
            this.userData = userData;
        }

        public byte[] UserData => userData;
    }
}
