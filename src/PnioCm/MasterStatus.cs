/*
 * Decodes an IO-Link master port status record from a plain byte array rather than a Datagram. The
 * layout is a version byte, a port count byte, a two-byte master status, a two-byte master status
 * detail, then one two-byte status per port. MasterPortStatusRecord moves a running offset forward
 * in step with each parser. MasterStatus and MasterStatusDetail each read their two bytes from the
 * shared array at the offset they are given and split them into flags at construction.
 */
using System.Collections.Generic;

namespace PcapDotNet.Packets.PnioCm
{
    public class MasterPortStatusRecord
    {
        /// <summary>
        /// Every offset used below is an index into this array, starting at 0.
        /// </summary>
        private readonly byte[] data;

        public MasterPortStatusRecord(byte[] data)
        {
            this.data = data;
            ParseBlocks();
        }

        public byte Version { get; private set; }

        public byte PortCount { get; private set; }

        public MasterStatus MasterStatus { get; private set; }

        public MasterStatusDetail MasterStatusDetail { get; private set; }

        public List<PortStatus> PortsStatus { get; private set; }

        private void ParseBlocks()
        {
            this.PortsStatus = new List<PortStatus>();

            int offsetData = 0;

            this.Version = this.data.ReadByte(offsetData);
            offsetData += sizeof(byte);

            this.PortCount = this.data.ReadByte(offsetData);
            offsetData += sizeof(byte);

            // Traced offsets: Version 0, PortCount 1, MasterStatus 2-3, MasterStatusDetail 4-5,
            // first port status 6.
            this.MasterStatus = new MasterStatus(this.data, offsetData);
            offsetData += sizeof(ushort);

            this.MasterStatusDetail = new MasterStatusDetail(this.data, offsetData);
            offsetData += sizeof(ushort);

            // Ports stop once two bytes no longer fit. Example: with an array of 9 bytes and
            // PortCount 2, the first port at 6 ends at 8, which fits, but the second would end at
            // 10, so the list holds one entry.
            for (int i = 0; i < PortCount; i++)
            {
                if (offsetData + sizeof(ushort) > this.data.Length)
                {
                    break;
                }

                PortStatus portStatus = new PortStatus(this.data, offsetData);
                offsetData += sizeof(ushort);

                this.PortsStatus.Add(portStatus);
            }
        }
    }

    /// <summary>
    /// Splits the two master status bytes at the given offset into flags once, at construction.
    /// </summary>
    public class MasterStatus
    {
        private readonly byte[] data;
        /// <summary>
        /// Position of the two status bytes inside data. The value is fixed once construction has
        /// parsed it.
        /// </summary>
        private readonly int offset; 

        public MasterStatus(byte[] data, int offset)
        {
            this.data = data;
            this.offset = offset;
            ParseBlocks();
        }

        public bool Activated { get; private set; }

        public bool OdBehaviour { get; private set; }

        public DsError DsError { get; private set; }

        public bool MemoryAccess { get; private set; }

        public bool IParSupport { get; private set; }

        private void ParseBlocks()
        {
            // Only the second of the two bytes (index 1) supplies the flags and DsError here.
            byte[] masterStates = this.data.ReadBytes(this.offset, sizeof(ushort));
            this.Activated = masterStates.ReadBit(1, 7); //if the device is activated
            this.OdBehaviour = masterStates.ReadBit(1, 6); //if OD Behaviour is activated
            // Shifts byte 1 right by three and keeps three bits. Example: 0x28 >> 3 is 5, and 5 &
            // 0x07 is 5.
            this.DsError = (DsError)((masterStates[1] >> 3) & 0x07); 
            this.MemoryAccess = masterStates.ReadBit(1, 2);
            this.IParSupport = masterStates.ReadBit(1, 0); 
        }      
    }

    /// <summary>
    /// Splits the two detail bytes at the given offset into eight flags once, at construction.
    /// </summary>
    public class MasterStatusDetail
    {
        private readonly byte[] data;
        private readonly int offset;

        public MasterStatusDetail(byte[] data, int offset)
        {
            this.data = data;
            this.offset = offset;
            ParseBlocks();
        }

        public bool PortConfigCheck { get; private set; }

        public bool MasterPrmData { get; private set; }

        public bool ConsistencyCheck { get; private set; }

        public bool MasterParameter { get; private set; }

        public bool SubstituteValue { get; private set; }

        public bool IoMapping { get; private set; }

        public bool AdditionalPortConfig { get; private set; }

        public bool PortConfig { get; private set; }

        private void ParseBlocks()
        {
            // All eight flags come from the first byte (index 0). The second byte is read but
            // feeds no property.
            byte[] masterStatesDetail = this.data.ReadBytes(this.offset, sizeof(ushort));

            this.PortConfigCheck = masterStatesDetail.ReadBit(0, 7); //if Port Configuration Check is activated
            this.MasterPrmData = masterStatesDetail.ReadBit(0, 6); //if Master Prm data is activated
            this.ConsistencyCheck = masterStatesDetail.ReadBit(0, 5); //if Consistency Check is activated
            this.MasterParameter = masterStatesDetail.ReadBit(0, 4); //if Master Parameter is activated
            this.SubstituteValue = masterStatesDetail.ReadBit(0, 3); //if Substitute Value is sended
            this.IoMapping = masterStatesDetail.ReadBit(0, 2); //if IO-Mapping is activated
            this.AdditionalPortConfig = masterStatesDetail.ReadBit(0, 1); //if Additional PortConfig is activated
            this.PortConfig = masterStatesDetail.ReadBit(0, 0); //if PortConfig is activated
        }
    } 
}
