/*
 * Gives each security operation a 16-bit unsigned code: codes 1 to 12 run one after another, while
 * EAP message processing stands apart at 0x100.
 */
namespace PcapDotNet.Packets.Rsi.RsiSecurity
{
    /// <summary>
    /// Specifies the applications opnum.
    /// </summary>
    public enum SecurityOperationEnum : ushort
    {
        GetSecurityCapabilities = 1,
        GetAvailableCredentialIds = 2,
        GetSecurityConfigurationParameters = 3,
        GetEECertificationPath = 4,
        GetTrustedCACertificate = 5,
        GenerateKeyPairAndCsr = 6,
        ImprintPrivateKey = 7,
        ImprintEECertificationPath = 8,
        RemoveEECertificationPathAndPrivateKey = 9,
        ImprintTrustedCACertificate = 10,
        RemoveTrustedCACertificate = 11,
        SetSecurityConfigurationParameters = 12,
        /// <summary>
        /// Value 256 leaves codes 13 through 255 undefined in this enum.
        /// </summary>
        ProcessEAPMessage = 0x100,
    }
}
