/*
 * Serialises an RSI security request and checks its exact bytes, then parses it at offset zero and
 * at a nonzero offset. It then parses hand-built IO-Link call headers and checks that short or
 * null input is rejected.
 */
using System;
using PcapDotNet.Packets.PnioCm.IoLink;
using PcapDotNet.Packets.PnioCm.IoLink.Enums;
using PcapDotNet.Packets.Rsi.RsiSecurity;
using Xunit;

namespace PcapDotNet.Packets.Tests
{
    public class RequestTests
    {
        [Fact]
        public void SecurityRequestIsWrittenPaddedAndReadsBack()
        {
            RsiSecurityReq request = new RsiSecurityReq();
            request.ImprintPrivateKeyReq.CredentialId = 3;
            request.ImprintPrivateKeyReq.PrivateKey = new byte[] { 0xA1, 0xA2, 0xA3 };

            byte[] bytes = request.GetBytes();

            // The expected frame is 16 bytes. The second word, 12, counts everything after the
            // type and length words: 2 version bytes, 2, 4 and 3 key bytes, plus 1 zero byte that
            // pads the three-byte key.
            byte[] expected = new Bytes().U16(282, 12).U8(1, 0).U16(7).U16(3, 3).U8(0xA1, 0xA2, 0xA3).Zeros(1).ToArray();
            Assert.Equal(expected, bytes);
            RsiSecurityReq read = new RsiSecurityReq(bytes, 0, bytes.Length);
            Assert.Equal(SecurityOperationEnum.ImprintPrivateKey, read.SecurityOperation);
            Assert.Equal(new byte[] { 0xA1, 0xA2, 0xA3 }, read.ImprintPrivateKeyReq.PrivateKey);
            // Parsing at offset RecordTests.Before in the buffer from RecordTests.Inside, with the
            // same length, checks that the constructor reads from its offset argument and not from
            // zero.
            RsiSecurityReq inside = new RsiSecurityReq(RecordTests.Inside(bytes), RecordTests.Before, bytes.Length);
            Assert.Equal(282, inside.BlockHeader.BlockType);
            Assert.Equal(new byte[] { 0xA1, 0xA2, 0xA3 }, inside.ImprintPrivateKeyReq.PrivateKey);
        }

        [Fact]
        public void IoLinkCallsReadTheirHeaderAndData()
        {
            // Each call header is 8 bytes (1+1+2+1+2+1), and the data is whatever follows it. So
            // the write carries "tag" and the read carries nothing.
            IolCallWrite write = new IolCallWrite(new Bytes().U8(8, 2).U16(0xFE4A).U8(2).U16(0x0018).U8(0).Text("tag").ToArray());
            IolCallRead read = new IolCallRead(new Bytes().U8(8, 1).U16(0xFE4A).U8(0x80).U16(0x0018).U8(1).ToArray());

            Assert.Equal(2, write.Port);
            Assert.Equal(0xFE4A, write.FiIndex);
            Assert.Equal(EIolCallControl.Write, write.Control);
            Assert.Equal(0x0018, (int)write.IolIndex);
            Assert.Equal(new byte[] { (byte)'t', (byte)'a', (byte)'g' }, write.IolData);
            Assert.Equal(EIolCallStatus.IolErrorPdu, read.Status);
            Assert.Equal(1, read.IolSubIndex);
            Assert.Empty(read.IolData);
            // Seven bytes is one short of that 8-byte header.
            Assert.Throws<ArgumentException>(() => new IolCallRead(new byte[7]));
            Assert.Throws<ArgumentNullException>(() => new IolCallWrite(null));
        }
    }
}
