/*
 * Splits a 32-bit status into four byte fields and joins them again, with ErrorCode as the most
 * significant byte.
 */
namespace PcapDotNet.Packets.Rsi
{
    public class RsiStatus
    {
        public RsiStatus(uint status)
        {
            var bytes = status.ToBytes(false);
            this.ErrorCode = bytes[0];
            this.ErrorDecode = bytes[1];
            this.ErrorCode1 = bytes[2];
            this.ErrorCode2 = bytes[3];
        }

        public RsiStatus()
        {
            
        }

        public uint Status
        {
            get
            {
                // Example: ErrorCode 1 with the others 0 gives 0x01000000. A status built with the
                // parameterless constructor is 0.
                return ((uint)this.ErrorCode << 24) | ((uint)this.ErrorDecode << 16) | ((uint)this.ErrorCode1 << 8) | this.ErrorCode2;
            }
        }

        public byte ErrorCode { get; set; }
        public byte ErrorDecode { get; set; }
        public byte ErrorCode1 { get; set; }
        public byte ErrorCode2 { get; set; }
    }
}
