/*
 * PROFINET frame IDs that this code names: DCP identify and get/set, delay measurement, alarm and
 * RSI frames.
 */
namespace PcapDotNet.Packets.Pn
{
    /// <summary>
    /// Standard: IEC61158-6-10-2010 (2.2.3.3+4.2.1.6)
    ///   
    /// http://www.en-standard.eu/iec-61158-6-10-ed-5-0-b-2010-industrial-communication-networks-fieldbus-specifications-part-6-10-application-layer-protocol-specification-type-10-elements/?gclid=CLbphobyqcICFQkItAodQGoAgA
    /// 
    /// Table 16 – Classes of IO data structure 
    /// Table 17 – FrameID classification 
    /// </summary>
    public enum PnioFrameId
    {
        /// <summary>
        /// Being zero, Unknown is also the default value of any PnioFrameId field.
        /// </summary>
        Unknown = 0x0000,

        /// <summary>
        /// The identify request and response differ only in the lowest bit, FEFE versus FEFF.
        /// </summary>
        DcpIdentifyRequest = 0xFEFE,

        DcpIdentifyResponse = 0xFEFF,

        /// <summary>
        /// Get and Set share a single frame ID, just below the identify pair.
        /// </summary>
        DcpGetSet = 0xFEFD,


        // 2.2.3.3.2
        /// <summary>
        /// Table 18 – Example of FrameID value for dynamic frame packing (clock = 2 ms) 
        /// </summary>
        // 4.2.3.3 Precise AL information
        DelayReq = 0xFF40,

        // 4.2.3.3 Precise AL information
        DelayRes = 0xFF41,

        // 4.2.3.3 Precise AL information
        DelayFuRes = 0xFF42,

        // 2.2.3.3.1
        AlarmLow = 0xFE01,
        // 2.2.3.3.1
        AlarmHigh = 0xFC01,

        // 2.2.3.3.3
        Rsi = 0xFE02
    }
}
