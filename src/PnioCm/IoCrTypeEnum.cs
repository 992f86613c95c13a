/*
 * IO CR types 1 to 4: input, output, multicast provider and multicast consumer.
 */
namespace PcapDotNet.Packets.PnioCm
{
    public enum IoCrTypeEnum
    {
        InputCr = 1,
        OutputCr = 2,
        MulticastProviderCr = 3,
        MulticastConsumerCr = 4
    }
}
