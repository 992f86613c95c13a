// Stand-in for the packet library's base (not part of this project): what a builder asks of a layer.
namespace PcapDotNet.Packets
{
    public interface ILayer
    {
        int Length { get; }

        void Write(byte[] buffer, int offset, int payloadLength, ILayer previousLayer, ILayer nextLayer);

        void Finalize(byte[] buffer, int offset, int payloadLength, ILayer nextLayer);

        DataLinkKind? DataLink { get; }
    }

    public abstract class Layer : ILayer
    {
        public abstract int Length { get; }

        public abstract void Write(byte[] buffer, int offset, int payloadLength, ILayer previousLayer, ILayer nextLayer);

        public virtual void Finalize(byte[] buffer, int offset, int payloadLength, ILayer nextLayer)
        {
        }

        public virtual DataLinkKind? DataLink
        {
            get { return null; }
        }

        public virtual bool Equals(Layer other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
