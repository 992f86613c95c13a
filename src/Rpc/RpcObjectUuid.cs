using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PcapDotNet.Packets.Rpc
{
    /// <summary>
    /// Holds a 16-byte UUID split into the blocks 4-2-2-1-1-6. Only the first three blocks depend
    /// on byte order.
    /// </summary>
    public class RpcObjectUuid
    {
        #region fields

        private byte[] octets;

        private Endianity endianity;

        public uint Data1{get; private set;}

        public ushort Data2 {
            get; private set;
        }

        public ushort Data3
        {
            get; private set;
        }

        public byte Data4
        {
            get; private set;
        }

        public byte Data5
        {
            get; private set;
        }

        public byte[] Data6
        {
            get; private set;
        }

        /// <summary>
        /// Readable representation of the UUID
        /// </summary>
        public string Uuid { get; private set; }

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RpcObjectUuid"/> class.
        /// </summary>
        /// <param name="octets">The octets.</param>
        /// <param name="endianity">The endianity.</param>
        public RpcObjectUuid(byte[] octets, Endianity endianity)
        {
            // The octets array is kept by reference and must hold at least 16 bytes.
            this.octets = octets;
            this.endianity = endianity;
            ParseBlocks();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RpcObjectUuid"/> class.
        /// </summary>
        /// <param name="uuid">The UUID. Format "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx"</param>
        /// <param name="endianity">The endianity.</param>
        public RpcObjectUuid(String uuid, Endianity endianity)
        {
            this.endianity = endianity;
            // Expects five dash-separated hex blocks. Fewer blocks throw, and an odd trailing hex
            // digit in a block is dropped.
            String[] blocks = uuid.Split('-');

            byte[] d1 = this.GetBytes(blocks[0]);
            byte[] d2 = this.GetBytes(blocks[1]);
            byte[] d3 = this.GetBytes(blocks[2]);
            byte[] d4 = this.GetBytes(blocks[3]);

            // Text blocks are written most significant byte first. Reversing them on a
            // little-endian host makes BitConverter produce the numeric value.
            d1 = ReverseBytes(d1);
            d2 = ReverseBytes(d2);
            d3 = ReverseBytes(d3);

            Data1 = BitConverter.ToUInt32(d1, 0);
            Data2 = BitConverter.ToUInt16(d2, 0);
            Data3 = BitConverter.ToUInt16(d3, 0);
            Data4 = d4[0];
            Data5 = d4[1];
            Data6 = GetBytes(blocks[4]);

            Uuid = uuid;
        }
        #endregion

        #region methods

        /// <summary>
        /// Parses the data blocks.
        /// </summary>
        private void ParseBlocks() {

            byte[] data1Bytes = new byte[4];
            Array.Copy(this.octets, 0, data1Bytes, 0, 4);

            // Big-endian blocks are reversed on a little-endian host, as the text constructor does,
            // so that BitConverter gives the numbers that the text shows.
            if (this.endianity == Endianity.Big) {
                data1Bytes = ReverseBytes(data1Bytes);
            }

            Data1 = BitConverter.ToUInt32(data1Bytes, 0);

            byte[] data2Bytes = new byte[2];
            Array.Copy(this.octets, 4, data2Bytes, 0, 2); // 4 = Data1 length

            if (this.endianity == Endianity.Big) {
                data2Bytes = ReverseBytes(data2Bytes);
            }

            Data2 = BitConverter.ToUInt16(data2Bytes, 0);

            byte[] data3Bytes = new byte[2];
            Array.Copy(this.octets, 6, data3Bytes, 0, 2); // 6 = Data1 + Data2 length

            if (this.endianity == Endianity.Big) {
                data3Bytes = ReverseBytes(data3Bytes);
            }

            Data3 = BitConverter.ToUInt16(data3Bytes, 0);

            byte[] data4Bytes = new byte[2];
            Array.Copy(this.octets, 8, data4Bytes, 0, 2); // 8 = Data1 + Data2 + Data3 length

            Data4 = data4Bytes[0];
            Data5 = data4Bytes[1];

            byte[] data6Bytes = new byte[6];
            Array.Copy(this.octets, 10, data6Bytes, 0, 6); // 10 = Data1 + Data2 + Data3 + (Data 4 + Data5) length

            Data6 = data6Bytes;

            // Uuid is always formatted by the plain ToString, whatever byte order was used to
            // parse.
            Uuid = this.ToString();
        }

        /// <summary>
        /// Small maps to ToString. Every other value maps to ToStringReversed.
        /// </summary>
        public string ToString(Endianity endianity) {
            String result = String.Empty;

            if (endianity == Endianity.Small) {
                result = this.ToString();
            }
            else {
                result = this.ToStringReversed();
            }
            return result;
        }
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public new string ToString() {
            String data1 = ToHex(ReverseBytes(BitConverter.GetBytes(Data1)));
            String data2 = ToHex(ReverseBytes(BitConverter.GetBytes(Data2)));
            String data3 = ToHex(ReverseBytes(BitConverter.GetBytes(Data3)));
            String data4 = ToHex(new byte[] { Data4 });
            String data5 = ToHex(new byte[] { Data5 });
            String data6 = ToHex(Data6);

            this.Uuid = data1 + "-" + data2 + "-" + data3 + "-" + data4 + data5 + "-" + data6;

            return this.Uuid;
        }

        /// <summary>
        /// Prints the numeric blocks in reversed host byte order. It also overwrites Uuid.
        /// </summary>
        public string ToStringReversed()
        {
            byte[] d1 = BitConverter.GetBytes(Data1);
            Array.Reverse(d1);
            String data1 = ToHex(d1);

            byte[] d2 = BitConverter.GetBytes(Data2);
            Array.Reverse(d2);
            String data2 = ToHex(d2);

            byte[] d3 = BitConverter.GetBytes(Data3);
            Array.Reverse(d3);
            String data3 = ToHex(d3);

            byte[] d4 = new byte[] { Data4 };
            String data4 = ToHex(d4);

            byte[] d5 = new byte[] { Data5 };
            String data5 = ToHex(d5);

            String data6 = ToHex(Data6);

            this.Uuid = data1 + "-" + data2 + "-" + data3 + "-" + data4 + data5 + "-" + data6;

            return this.Uuid;
        }

        private string ToHex(byte[] bytes) {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++) {
                sb.Append(bytes[i].ToString("X2"));
            }

            return sb.ToString();
        }

        public byte[] GetBytes(Endianity endianity) {
            byte[] bytes = new byte[16];
            Write(bytes, 0, endianity);

            return bytes;
        }

        /// <summary>
        /// Writes the object to a buffer
        /// </summary>
        /// <param name="buffer">The buffer</param>
        /// <param name="startOffset">The start offset</param>
        /// <param name="endianity">The endianity</param>
        /// <returns>The offset of the end of the object.</returns>
        public int Write(byte[] buffer, int startOffset, Endianity endianity) {
            // each uuid has 16 bytes
            int start = startOffset;
            buffer.Write(start, Data1, endianity);
            start += sizeof(uint);		
            buffer.Write(start, Data2, endianity);
            start += sizeof(ushort);
            buffer.Write(start, Data3, endianity);
            start += sizeof(ushort);
            buffer.Write(start, Data4);
            start += sizeof(byte);
            buffer.Write(start, Data5);
            start += sizeof(byte);
            foreach (byte b in Data6) { 
                buffer.Write(start, b);
                start += sizeof(byte);
            }

            return start;
        } 

        private byte[] ReverseBytes(byte[] bytes) {
            // Reverses in place and returns the same array. Nothing changes on big-endian hosts.
            if (BitConverter.IsLittleEndian) {
                Array.Reverse(bytes);
            }
            return bytes;
        }
        #endregion

        #region helpers

        private byte[] GetBytes(string data)
        {
            int counter = 0;
            //convert hex string to bytes
            List<byte> list = new List<byte>();
            List<string> hexSequence = new List<string>();
            string hexBuffer = string.Empty;

            // Characters are paired into bytes, and an unpaired last character is discarded. For
            // example, "abc" gives one byte, 0xAB.
            foreach (char c in data)
            {
                hexBuffer += c;
                counter++;

                if ((counter % 2) == 0 && counter != 0)
                {
                    hexSequence.Add(hexBuffer);
                    hexBuffer = string.Empty;
                }
            }

            foreach (string s in hexSequence)
            {
                byte b = Convert.ToByte(s, 16);
                list.Add(b);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Sets the role in the low byte of the first block of the UUID
        /// </summary>
        /// <param name="role"></param>
        public void SetRole(uint role) {
            // Clears the low byte of Data1 before OR-ing in the role. A role above 0xFF also sets
            // higher bits.
            this.Data1 &= ~(uint)0xFF;
            this.Data1 |= role;

            ToStringReversed();
        }

        public uint GetRole() {
            return this.Data1 & 0xFF;
        }


        public void SetInstanceId(byte instanceIdHigh, byte instanceIdLow) {
            this.Data6[0] = instanceIdHigh;
            // The low byte only grows. It keeps the larger of the new value and the stored one.
            this.Data6[1] = Math.Max(instanceIdLow, this.Data6[1]);

            ToStringReversed();
        }

        #endregion
        /// <summary>
        /// Determines whether the specified <see cref="RpcObjectUuid"/> is equal to this instance.
        /// </summary>
        /// <param name="uuid">The <see cref="RpcObjectUuid"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="RpcObjectUuid"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object uuid) {
            // Anything but a UUID is not equal. Comparison uses the hex text, ignoring case.
            var t = uuid as RpcObjectUuid;
            return t != null && t.ToString().Equals(this.ToString(), StringComparison.InvariantCultureIgnoreCase);
        }


    }
}
