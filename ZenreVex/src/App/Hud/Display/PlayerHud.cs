/*
 * Holds one HUD's state for a table hand record and decides, per nickname, whether that player's
 * data may be shown and whether the HUD should appear. Lookups and logging run over
 * PlayerDisplayData, which starts as an empty list. Visibility checks read the source settings of
 * Table and the HUD's own Player.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using ZenreVex.Replayer;
using HandModels;
using HandTitleParsers;

namespace App.Hud.Display
{
    public class PlayerHud
    {
        public HandRecord Table;
        public HudTheme Theme;
        public bool IsProbable;
        public PlayerState Player;
        public nint WindowHandle;
        public string ProfileName;
        public GameTypeProfile GameTypeSettings;
        public HudProfile HudSettings;
        public HandSources Sources;
        public ReplayerViewModel Replayer;
        public ObjectReference<PopupProfile> PopupRelay;
        public PopupProfile PopupSettings;
        public Dictionary<string, List<int>> PlayerSeatIndexes;
        public bool ShowDynamicMessages;
        public DynamicMessagesSequence MessageSequence;
        public ShowdownInfo Animator;
        public List<string> VisiblePlayerNames;
        public bool IsCompact;
        public bool IsInteractive;
        public string HistoryText;

        public GameTypesRange GetGameTypesRange() => GameTypeSettings.GameTypesRange;

        public bool HasHistoryText() => !string.IsNullOrWhiteSpace(HistoryText);

        /// <summary>
        /// No player has dynamic display data yet.
        /// </summary>
        public bool IsEmpty => PlayerDisplayData == null || PlayerDisplayData.Count == 0;

        public void LogPlayerData(Session session)
        {
            var context = new InspectorViewerContext();
            // Null entries and entries with IsFolded set are skipped. The rest write into one
            // shared context, so the session gets a single entry.
            PlayerDisplayData?.NotNull().Where(v => !v.IsFolded).ForEach(v => v.Log(context));
            session.LogCustomContext("PlayerDynamicDisplayDatas", LogEntryType.Text, context);
        }

        public bool IsPlayerVisible(string nickname)
        {
            // Returns true when the source's dump flag is set, or when the name is listed and
            // RevealAll is off. Otherwise only the HUD's own Player matches: a null list with dump
            // off shows just that nickname.
            if (VisiblePlayerNames == null || !VisiblePlayerNames.Contains(nickname) || Table.SourceInfo.Settings.RevealAll)
            {
                if (!Table.SourceInfo.dump)
                    return nickname == Player?.Nickname;
            }

            return true;
        }

        public List<PlayerDynamicDisplayData> PlayerDisplayData = new List<PlayerDynamicDisplayData>();

        /// <summary>
        /// Yields null when the list is null or no entry's nickname matches. With duplicate
        /// nicknames the first entry wins.
        /// </summary>
        public PlayerDynamicDisplayData FindPlayerData(string nickname)
            => PlayerDisplayData?.FirstOrDefault(v => v.Player.Nickname == nickname);

        public bool IsPlayerFolded(string nickname)
            => Table.FindPlayer(nickname)?.IsWinner ?? false;

        /// <summary>
        /// Both checks must pass. Each setting, when off, makes its check pass whatever the table
        /// holds.
        /// </summary>
        public bool ShouldShowHud(string nickname)
            => (!ConfigHudGeneral.I.HideHudIfFolded || !IsPlayerFolded(nickname)) &&
               (!ConfigHudGeneral.I.HideHudIfHeroFolded || Table.Hero?.IsWinner != true);
    }
}
