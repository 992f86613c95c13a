/*
 * Members shared by channel diagnosis entries: a 16-bit channel number and the channel properties.
 */
using System;

namespace PcapDotNet.Packets.PnioCm
{
    public interface IChannelDiagnosisStructure
    {
        UInt16 ChannelNumber { get; }
        ChannelProperties ChannelProperties { get; }
    }
}
