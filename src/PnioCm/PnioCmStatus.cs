/*
 * Keeps a 32-bit status together with four bytes taken from it at construction, stored at indexes
 * 0 to 3.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public class PnioCmStatus
    {
        public PnioCmStatus(uint statusValue)
        {
            Status = statusValue;
            var tt = statusValue.ToBytes(false);
            ErrorCode = tt[0];
            ErrorDecode = tt[1];
            ErrorCode1 = tt[2];
            ErrorCode2 = tt[3];
        }

        /// <summary>
        /// All five properties start at zero, and assigning Status later does not update the four
        /// bytes.
        /// </summary>
        public PnioCmStatus()
        {
        }

        public byte ErrorCode { get; set; }

        public byte ErrorDecode { get; set; }

        public byte ErrorCode1 { get; set; }

        public byte ErrorCode2 { get; set; }

        public uint Status { get; set; }
    }
}
