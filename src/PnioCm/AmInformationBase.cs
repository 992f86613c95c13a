/*
 * Holds the identification, location, revision and text properties shared by the asset management
 * record types, and drives their parsing. The constructor hands the byte range to Datagram and
 * then calls the abstract ParseBlocks, which each subclass implements to fill the protected-set
 * properties. ValidateString is the common clean-up for fixed-width text fields.
 */
using PcapDotNet.Packets.Rpc;

namespace PcapDotNet.Packets.PnioCm
{
    /// <summary>
    /// Base class for the asset management information datastructures.
    /// </summary>
    public abstract class AmInformationBase : Datagram, IAmInfo
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public AmInformationBase(byte[] buffer, int offset, int length)
            : base(buffer, offset, length)
        {
            // ParseBlocks runs inside the base constructor, before any subclass constructor body.
            // An override may therefore rely only on the buffer, offset and length already stored
            // by Datagram, not on anything a subclass constructor assigns.
            this.ParseBlocks();
        }

        /// <summary>
        /// Gets the ImUniqueIdentifier.
        /// </summary>
        public RpcObjectUuid ImUniqueIdentifier { get; protected set; }

        /// <summary>
        /// Gets the AmLocation.
        /// </summary>
        public AmLocation AmLocation { get; protected set; }

        /// <summary>
        /// Gets the ImAnnotation.
        /// </summary>
        public string ImAnnotation { get; protected set; }

        /// <summary>
        /// Gets the ImOrderId.
        /// </summary>
        public string ImOrderId { get; protected set; }

        /// <summary>
        /// Gets the AmSoftwareRevision.
        /// </summary>
        public string AmSoftwareRevision { get; protected set; }

        /// <summary>
        /// Gets the AmHardwareRevision.
        /// </summary>
        public string AmHardwareRevision { get; protected set; }

        /// <summary>
        /// Gets the ImSerialNumber.
        /// </summary>
        public string ImSerialNumber { get; protected set; }

        /// <summary>
        /// Gets the ImSoftwareRevision.
        /// </summary>
        public ImSoftwareRevision ImSoftwareRevision { get; protected set; }

        /// <summary>
        /// Gets the AmDeviceIdentification.
        /// </summary>
        public AmDeviceIdentification AmDeviceIdentification { get; protected set; }

        /// <summary>
        /// Gets the AmTypeIdentification.
        /// </summary>
        public uint AmTypeIdentification { get; protected set; }

        /// <summary>
        /// Gets the ImHardwareRevision.
        /// </summary>
        public ushort ImHardwareRevision { get; protected set; }

        /// <summary>
        /// Abstract function for parsing all blocks.
        /// </summary>
        protected abstract void ParseBlocks();

        /// <summary>
        /// validates a string by getting rid of special runes and trims it.
        /// </summary>
        protected string ValidateString(string originalString)
        {
            // Every NUL character is removed wherever it appears, not only at the end, and
            // surrounding whitespace is trimmed afterwards. For example "AB\0\0  " becomes "AB",
            // and a field of only NULs becomes an empty string. A null argument throws.
            return originalString.Replace("\0", string.Empty).Trim();
        }
    }
}
