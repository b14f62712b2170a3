/*
 * Picks the player to focus on for a given hand record.
 */
using ZenreVex.Poker;

namespace ZenreVex.DataView.HandList
{
    public interface IFocusedPlayerProvider
    {
        NicknameRoom GetFocusedPlayer(HandModels.HandRecord hand);
    }
}
