using System;
using System.Linq;
using System.Windows;
using App.Hud.Display;
using Common;
using Common.WinApiHelper;
using HandModels;
using HudViews;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The HUD of one table window: turns the hands and dynamic messages of the table into a
    /// HudViewLogical and shows it over the window through TableHudView. Work for one table is
    /// serialised by its own lock.
    /// </summary>
    public class TableHudManager : IDisposable, ISwitchProfileDialogObserver
    {
        public readonly IntPtr TableHwnd;
        public readonly Rooms Room;
        public readonly SessionAdvanced Log;

        private readonly object @lock = new object();
        private readonly TableHudView view = new TableHudView();
        private DynamicHandBuilder dynamicHandBuilder;
        private HandRecord lastHand;
        private PlayerHud lastHudData;
        private ShowdownInfo lastShowdown;
        private int? selectedHudProfileId;
        private bool isDisposed;
        private readonly TableHudHotKeyMonitor hotKeyMonitor = Workflow.Get<TableHudHotKeyMonitor>();

        public TableHudManager(IntPtr tableHwnd, Rooms room)
        {
            TableHwnd = tableHwnd;
            Room = room;
            Log = LogSessions.GetTableSession(tableHwnd);
            hotKeyMonitor.HotKeyComboPressed += OnHotKeyComboPressed;
            hotKeyMonitor.HotKeyComboReleased += OnHotKeyComboReleased;
        }

        /// <summary>
        /// A hot key combo pressed over this table: the HUD shows or hides the stats bound to it.
        /// </summary>
        private void OnHotKeyComboPressed(IntPtr tableHwnd, HotKeyCombo combo)
        {
            if (tableHwnd != TableHwnd)
                return;
            DispatcherHelper.InvokeIfNotSTA(() =>
            {
                if (isDisposed || !view.isHudShown)
                    return;
                view.GetLogicalView()?.OnHotKeyComboPressed(combo);
                view.HandleHandUpdate(null);
            });
        }

        private void OnHotKeyComboReleased(IntPtr tableHwnd, HotKeyCombo combo)
        {
            if (tableHwnd != TableHwnd)
                return;
            DispatcherHelper.InvokeIfNotSTA(() =>
            {
                if (isDisposed || !view.isHudShown)
                    return;
                view.GetLogicalView()?.OnHotKeyComboReleased(combo);
                view.HandleHandUpdate(null);
            });
        }

        public void ProcessDynamicMessages(DynamicMessagesSequence msg)
        {
            lock (@lock)
            {
                if (dynamicHandBuilder == null)
                {
                    dynamicHandBuilder = new DynamicHandBuilder(Room, msg.SideSoftware,
                        HeronameProviderRegistry.GetHeronameProvider(Room),
                        TableTitleParserRegistry.GetTableTitleParser(Room),
                        VerifyTableTitleFactory.GetVerifyTableTitle(Room));
                }

                HandRecord hand = dynamicHandBuilder.ProcessSequence(msg);
                if (hand == null)
                {
                    Log.LogWarning($"No hand built from the dynamic messages {msg.IndexString}");
                    return;
                }

                ShowHand(hand, HandSources.Dynamic, msg);
            }
        }

        public void ProcessLiveHand(HandRecord hand, bool seatsUpdated)
        {
            lock (@lock)
            {
                ShowHand(hand, HandSources.Dynamic, hand.DynamicMessage, seatsUpdated);
            }
        }

        public void ProcessAutoImportedHand(HandRecord hand)
        {
            lock (@lock)
            {
                ShowHand(hand, HandSources.AutoImport, null);
            }
        }

        /// <summary>
        /// Shows the last hand of the table again with the known cards of its players.
        /// </summary>
        public void ShowHandDescriptor(HandDescriptor descriptor)
        {
            lock (@lock)
            {
                ShowHand(descriptor.Hand, HandSources.AutoImport, null, false, descriptor);
            }
        }

        public void ShowTableResolutionControlHud(IntPtr tableHwnd)
        {
            lock (@lock)
            {
                Show(new PlayerHud { WindowHandle = tableHwnd, IsInteractive = true, Table = lastHand });
            }
        }

        public void ShowHudMessage(string message, IntPtr tableHwnd)
        {
            lock (@lock)
            {
                Show(new PlayerHud { WindowHandle = tableHwnd, IsCompact = true, HistoryText = message, Table = lastHand });
            }
        }

        public void OnProfileSwitched(GameTypeProfile gameType, int profileId)
        {
            lock (@lock)
            {
                selectedHudProfileId = profileId;
                if (lastHand != null)
                    ShowHand(lastHand, lastHudData.Sources, lastHudData.MessageSequence);
            }
        }

        public void OnGameTypeSwitched(GameTypeProfile gameType, int profileId)
        {
            lock (@lock)
            {
                selectedHudProfileId = profileId;
                if (lastHand == null)
                    return;
                var hudData = CreateHudData(lastHand, lastHudData.Sources, lastHudData.MessageSequence);
                hudData.GameTypeSettings = gameType;
                Show(hudData);
            }
        }

        private void ShowHand(HandRecord hand, HandSources source, DynamicMessagesSequence msg,
            bool seatsUpdated = false, HandDescriptor descriptor = null)
        {
            try
            {
                bool isNewTable = lastHand == null;
                if (hand.IsShowdown)
                    lastShowdown = new ShowdownInfo(hand);
                var hudData = CreateHudData(hand, source, msg);
                if (hudData == null)
                    return;
                if (descriptor != null)
                    hudData.VisiblePlayerNames = descriptor.PlayersWithKnownCards;

                // Only the seats changed within the same game: the shown tree is refreshed in
                // place.
                if (seatsUpdated && lastHand?.GameNumber == hand.GameNumber && view.isHudShown)
                {
                    lastHand = hand;
                    lastHudData = hudData;
                    DispatcherHelper.InvokeIfNotSTA(() => view.HandleHandUpdate(null));
                    return;
                }

                lastHand = hand;
                Show(hudData);

                if (isNewTable)
                    HudTelemetry.OnTableOpened(hand, TableHwnd);
            }
            catch (Exception ex)
            {
                Log.LogException($"in TableHudManager.ShowHand #{hand?.GameNumber}", ex);
            }
        }

        /// <summary>
        /// The game type profile is the first whose range the hand hits; the HUD profile is the
        /// one picked in the HUD menu, else the game type's default.
        /// </summary>
        private PlayerHud CreateHudData(HandRecord hand, HandSources source, DynamicMessagesSequence msg)
        {
            GameTypeProfile gameType = ConfigGameTypes.I.GameTypeProfiles.FirstOrDefault(p => p.GameTypesRange.Hits(hand));
            if (gameType == null)
            {
                Log.LogWarning($"No game type profile for hand #{hand.GameNumber}");
                return null;
            }

            int hudProfileId = selectedHudProfileId ?? gameType.DefaultHudProfileId;
            HudProfile hudProfile = hudProfileId.IsValidEntityId<HudProfile>()
                ? hudProfileId.FindEntity<HudProfile>()
                : gameType.DefaultHudProfileId.FindEntity<HudProfile>();

            var hudData = new PlayerHud
            {
                Table = hand,
                WindowHandle = TableHwnd,
                Player = hand.Hero,
                ProfileName = hudProfile?.Name,
                GameTypeSettings = gameType,
                HudSettings = hudProfile,
                PopupSettings = gameType.PopupProfileId.IsValidEntityId<PopupProfile>() ? gameType.PopupProfileId.FindEntity<PopupProfile>() : null,
                Sources = source,
                MessageSequence = msg,
                Animator = lastShowdown,
                ShowDynamicMessages = msg != null,
                VisiblePlayerNames = hand.Players.Select(p => p.Nickname).ToList(),
                PlayerDisplayData = hand.Players.Select(p => PlayerDisplayMapper.BuildDisplayData(hand, p, null)).ToList()
            };
            hudData.Theme = new HudTheme(TableHwnd, hudData);
            return hudData;
        }

        /// <summary>
        /// Builds the logical tree off the UI thread and shows it, or swaps it into the HUD that
        /// is already shown.
        /// </summary>
        private void Show(PlayerHud hudData)
        {
            if (isDisposed)
                return;

            Rect? clientArea = SafeNativeMethods.GetClientArea(TableHwnd);
            if (clientArea == null)
            {
                Log.LogWarning($"The client area of table {TableHwnd} can't be read");
                return;
            }

            lastHudData = hudData;
            if (hudData.HudSettings?.Popup != null)
                hotKeyMonitor.AddTableToMonitoring(TableHwnd,
                    hudData.HudSettings.Popup.StatPages.SelectMany(p => p.StatPageItems)
                        .SelectMany(i => new[] { i.DisplayOptions?.HotKeyCombo }
                            .Concat((i.Content as StatsTable)?.Cells.Select(c => c.DisplayOptions?.HotKeyCombo) ?? Enumerable.Empty<HotKeyCombo>())));

            HudViewLogical hudViewLogical = HudViewLogical.CreateAsync(hudData, HudGeometry.GetHudArea(clientArea.Value), this).Result;

            DispatcherHelper.InvokeIfNotSTA(() =>
            {
                if (isDisposed)
                    return;
                if (view.isHudShown)
                    view.HandleNewHandReceived(hudViewLogical, hudData, null);
                else
                    view.ShowHud(hudViewLogical, hudData, Log);
            });
        }

        public void Dispose()
        {
            lock (@lock)
            {
                isDisposed = true;
                hotKeyMonitor.HotKeyComboPressed -= OnHotKeyComboPressed;
                hotKeyMonitor.HotKeyComboReleased -= OnHotKeyComboReleased;
                HudTelemetry.OnTableClosed(TableHwnd);
                DispatcherHelper.InvokeIfNotSTA(view.Dispose);
            }
        }
    }
}
