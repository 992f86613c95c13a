/*
 * Holds a four-byte status as separate bytes in wire order: ErrorCode, ErrorDecode, ErrorCode1,
 * ErrorCode2. The alarm classes read and write these one byte at a time.
 */
namespace PcapDotNet.Packets.Pnio {
    public class PnioStatus {
        public PnioStatus(byte errorCode, byte errorDecode, byte errorCode1, byte errorCode2) {
            ErrorCode = errorCode;
            ErrorDecode = errorDecode;
            ErrorCode1 = errorCode1;
            ErrorCode2 = errorCode2;
        }

        /// <summary>
        /// Splits the value into four bytes, most significant first: the top byte becomes
        /// ErrorCode.
        /// </summary>
        public PnioStatus(uint status) {
            // Example: 0x01020304 gives ErrorCode 1, ErrorDecode 2, ErrorCode1 3 and ErrorCode2 4.
            // The value is converted anew for each of the four bytes.
            ErrorCode = status.ToBytes(false)[0];
            ErrorDecode = status.ToBytes(false)[1];
            ErrorCode1 = status.ToBytes(false)[2];
            ErrorCode2 = status.ToBytes(false)[3];
        }
        public byte ErrorCode { get; set; }
        public byte ErrorDecode { get; set; }
        public byte ErrorCode1 { get; set; }
        public byte ErrorCode2 { get; set; }

    }
}
