/*
 * Exposes the game number of an integrated hand message.
 */
namespace ZenreVex.Integration
{
    public interface IIntegratedHandMsg
    {
        long GameNumber { get; }
    }
}
