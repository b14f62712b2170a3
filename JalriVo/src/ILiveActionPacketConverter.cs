/*
 * Turns one captured poker client packet into a live action.
 */
namespace JalriVo
{
    public interface ILiveActionPacketConverter
    {
        ILiveAction HandlePacket(PokerClientPacket packet);
    }
}
