using System.Linq;
using System.Windows;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;
using Placeholders;
using HandRecord = HandModels.HandRecord;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Opens a player's main statistics popup: the player's statistics from the cache (or those the
    /// view state carries), the popup profile of the view state or of the game type, shown through
    /// ManualPopupHelper.
    /// </summary>
    public static class StatisticsPopupService
    {
        public static Window ShowMainPopup(string nickname, Rooms room, GameTypeProfile gameType, ViewState context,
            HandRecord currentHand, int? firstSelectedTabIndex, bool isPreview)
        {
            return ShowMainPopup(PlayerAliasKey.FromSinglePlayer(nickname, room), gameType, context, currentHand, firstSelectedTabIndex, isPreview);
        }

        /// <summary>
        /// Without a game type only a preview opens, in the game type where the player has the
        /// most hands. Returns null when nothing can be shown.
        /// </summary>
        public static Window ShowMainPopup(PlayerAliasKey playerAliasKey, GameTypeProfile gameType, ViewState context,
            HandRecord currentHand, int? firstSelectedTabIndex, bool isPreview)
        {
            context = context ?? new ViewState();
            var psd = context.PlayerStatistics ?? PsdCacheHelper.GetPsd(playerAliasKey);
            if (gameType == null && isPreview && psd != null)
                gameType = MostPlayedGameType(psd);

            var popupProfile = context.PopupProfile ?? gameType?.PopupProfileId.FindEntity<PopupProfile>();
            if (psd == null || gameType == null || popupProfile == null)
            {
                LogSessions.Main.LogWarning($"Main popup not opened: statistics {psd != null}, game type {gameType != null}, popup profile {popupProfile != null}");
                return null;
            }

            var data = new StatisticsViewData
            {
                Psd = psd,
                PlayerAliasKey = playerAliasKey,
                GameTypeProfile = gameType,
                HandsCount = psd.GetHandsCount(gameType.Id),
                GameTypeStatData = psd.GetGameTypeDataFull(gameType.Id),
                CurrentHand = currentHand,
                PlayerInHand = playerAliasKey.IsAlias ? null : currentHand?.FindPlayer(playerAliasKey.SinglePlayer.Nickname),
                PlayerNotes = PlayerAliasNotesProvider.GetNotes(playerAliasKey)
            };
            return ManualPopupHelper.OpenMainPopup(data, context, popupProfile, firstSelectedTabIndex ?? 0);
        }

        private static GameTypeProfile MostPlayedGameType(PlayerStatisticsData psd)
        {
            var ids = psd.GameTypeDatas.Keys.Where(ConfigGameTypes.I.IsGameTypeIdValid).ToList();
            return ids.Count == 0 ? null : ConfigGameTypes.I.FindGameTypeProfile(ids.FirstWithMaxValue(psd.GetHandsCount));
        }
    }
}
