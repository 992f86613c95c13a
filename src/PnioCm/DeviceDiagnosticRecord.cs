/*
 * Splits a device diagnosis record into consecutive diagnosis blocks, each wrapped in a
 * DiagnosisDataStructure. Every block starts with an IodBlockHeader, and the code takes
 * BlockLength + 4 as the block's full size, so the walk advances by that amount.
 */
using System;
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Diagnosis Data in a device diagnose record.
    /// </summary>
    public class DeviceDiagnosticRecord : Datagram
    {
        public DeviceDiagnosticRecord(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            DiagnosisData = new List<DiagnosisDataStructure>();

            // 24 bytes (a 6-byte header plus 18 fixed bytes) is the smallest span treated as a
            // block. Shorter input leaves DiagnosisData empty but non-null.
            if (length >= 6 + 18)
            {
                int start = 0;

                while (start + (6 + 18) <= length)
                {
                    var blockHeader = new IodBlockHeader(Buffer, StartOffset + start, IodBlockHeader.Size);

                    // Stops at a block that claims more bytes than remain, keeping the blocks
                    // already parsed.
                    if (blockHeader.BlockLength + 4 > length - start)
                        break;

                    var diagnoseData = new DiagnosisDataStructure(Buffer, StartOffset + start, blockHeader.BlockLength + 4);
                    DiagnosisData.Add(diagnoseData);
                    start = start + blockHeader.BlockLength + 4;
                }
            }
        }

        public List<DiagnosisDataStructure> DiagnosisData { get; private set; }
    }
}
