
/*
 * Enumerations for RSI header fields: the more-fragments, notification and acknowledge flags, the
 * window size and the interface type. Each flag enum maps zero and one, with zero as the default
 * meaning last fragment, no action or no acknowledge.
 */
namespace PcapDotNet.Packets.Rsi
{
    public enum RsiFlagsMoreFrag
    {
        LastFragment = 0,
        MoreFragments = 1,
    }

    /// <summary>
    /// Table 242 – RSPBlockHeader field "Flags"
    /// </summary>
    public enum RsiFlagsNotification
    {
        /// <summary>
        /// In all other cases
        /// </summary>
        NoAction = 0,

        /// <summary>
        /// In case of a read request primitive
        /// (not yet implemented)
        /// </summary>
        ReadNotification = 1,
    }

    public enum RsiFlagsTack
    {
        NoAcknowledge = 0,
        Acknowledge = 1,
    }

    /// <summary>
    /// Window size codes: 0 is reserved, 1 is unknown, then 2 to 7 run from Smallest through
    /// Optional5.
    /// </summary>
    public enum RsiFlagsWindowSize
    {
        Reserved = 0,
        /// <summary>
        /// Device cannot calculate the window size at DL level
        /// </summary>
        Unknown = 1,
        Smallest = 2,
        Optional1 = 3,
        Optional2 = 4,
        Optional3 = 5,
        Optional4 = 6,
        Optional5 = 7
    }

    /// <summary>
    /// Values 0 to 3, where each odd value is the read-implicit form of the even value just below
    /// it.
    /// </summary>
    public enum RsiInterfaceType
    {
        /// <summary>
        /// I/O device
        /// </summary>
        IoDevice = 0,
        /// <summary>
        /// I/O device for read implicit
        /// </summary>
        ReadImplicitIoDevice = 1,
        /// <summary>
        /// CIM device
        /// </summary>
        CimDevice = 2,
        /// <summary>
        /// CIM device for read implicit
        /// </summary>
        ReadImplicitCimDevice = 3,
    }
}
