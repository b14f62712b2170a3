/*
 * Receives the result of a player dialog, which is either an alias or a single player identified
 * by nickname and room.
 */
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    public interface IPlayerDialogObserver
    {
        void OnPlayerAliasSelected(PlayerAlias alias);
        void OnPlayerSelected(NicknameRoom player);
    }
}
