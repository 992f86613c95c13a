namespace PcapDotNet.Packets.Rsi
{
    /// <summary>
    /// Specifies the opnum, the identifier of the operation invoked on the target server for the remote
    /// procedure call
    /// </summary>
    public enum RsiOpNum
    {
        Connect = 0,
        Reserved = 1,
        Read = 2,
        Write = 3,
        /// <summary>
        /// Members from here on take implicit values continuing after Write = 3, so Control is 4
        /// and PrmWriteEnd is 9. Inserting or reordering members shifts every later opnum.
        /// </summary>
        Control,
        ReadImplicit,
        ReadConnectionless,
        ReadNotification,
        PrmWriteMore,
        PrmWriteEnd
    }
  
    public enum RsiPduTypeType
    {
        Reserved = 0,
        RtaTypeData = 1,
        RtaTypeNack = 2,
        RtaTypeAck = 3,
        RtaTypeErr = 4,
        RtaTypeFreq = 5,
        RtaTypeFrsp = 6
    }

    public enum RsiPduTypeVersion
    {
        /// <summary>
        /// Zero is also the value of an unset version field.
        /// </summary>
        Reserved = 0,
        Version1 = 1, // version 1
        Version2 = 2 // version 2
    }
}
