/*
 * Binary message kinds, starting at 1, so the second member is 2.
 */
namespace ZenreVex.Integration
{
    public enum BinaryIntegratedMessages
    {
        FastScreenshot = 1,
        PokerMasterProtobufferData
    }
}
