/*
 * Builds and maintains the logical element tree of a poker-table HUD overlay: per-seat stat page
 * items, auto-HUD views, the HUD menu, and last-showdown board and seat views. The constructor
 * picks one of three layouts: a message view for compact data, a resolution view for interactive
 * data, or otherwise the full HUD with its ViewState flags and a seat offset that places every
 * seat-bound element. Update, the hotkey handlers, RefreshPlayerStatistics and
 * ToggleAliasForNickname then add, deactivate or remove StatPageItemViewLogical children as
 * dynamic player data changes, and set RequiresUpdate after changing them. Every position comes
 * from HudPositioning using the scaled area's inner size and margins, and OnTableSizeChanged
 * recomputes them from the position params each child stores. Logging goes through a session
 * chosen at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using App.Choices;
using App.Hud.Display;
using Common;
using Gurock.SmartInspect;
using HandModels;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Hud.Controls;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Parsers;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using Hud.Stats;
using Placeholders;
using Point = System.Windows.Point;

namespace HudViews
{
    // Класс HudViewLogical используется для отображения информации о покерном столе на экране.
    public class HudViewLogical : GridLogical
    {
        // DisplayDataAggregator - событие для хранения и агрегации информации об изменении данных на покерном столе
        public DisplayDataChangedEventAggregator DisplayDataAggregator;

        // PlayerStacksizeAggregator - событие для хранения и агрегации информации об изменении стека игрока
        public PlayerStacksizeDataChangedEventAggregator PlayerStacksizeAggregator;

        // HotKeyComboAggregator - событие, когда клавиша или их комбинация была нажата или отпущена
        public HotKeyComboEventAggregator HotKeyComboAggregator;

        // SeatOffset - смещение, используемое для позиции игроков за столом
        public int SeatOffset;
        // _noteGroups - список групп заметок
        private readonly List<NoteGroup> _noteGroups;
        // StatisticsContext - объект, содержащий в себе состояние отображения HUD
        public ViewState StatisticsContext;
        // _previousHudData - предыдущая версия данных о покерном столе, которая была обработана
        private PlayerHud _previousHudData;
        // HudData - актуальная версия данных о покерном столе, которая будет обработана
        public PlayerHud HudData;
        // _hudArea - область, на которой будет отображаться информация о покерном столе
        private readonly ScaledArea _hudArea;
        // SmartInspector - объект, отвечающий за работу с логированием
        private readonly Common.SessionAdvanced SmartInspector;

        // Метод CreateAsync - метод, создающий экземпляр объекта Task, который будет содержать экземпляр объекта HudViewLogical
        public static async Task<HudViewLogical> CreateAsync(PlayerHud hudData, ScaledArea hudArea, ISwitchProfileDialogObserver switchProfileDialogObserver)
        {
            // Создаем экземпляр объекта HudViewLogical
            return await Task.Factory.StartNew(() => new HudViewLogical(hudData, hudArea, switchProfileDialogObserver));
        }

        // dbProvider - объект, реализующий провайдер для хранения и получения заметок об игроках из базы данных
        private readonly PlayerNotesProvider dbProvider = Common.Workflow.Get<PlayerNotesProvider>();
        // tableStatsRegistry - объект, хранящий статистику игроков по столам
        private readonly TableStatsRegistry tableStatsRegistry = Common.Workflow.Get<TableStatsRegistry>();
        // _preflopChartsDetectionManager - объект, отвечающий за обнаружение префлоп чартов
        private readonly PreflopChartsDetectionManager _preflopChartsDetectionManager = Common.Workflow.Get<PreflopChartsDetectionManager>();
        // provider - объект, реализующий провайдер для получения идентификатора Hero-а
        private readonly HeroIdProvider provider = Common.Workflow.Get<HeroIdProvider>();
        // _preparedFiltersRepository - объект, отвечающий за работу с фильтрами и их создание
        private readonly PreparedFiltersRepository _preparedFiltersRepository = Common.Workflow.Get<PreparedFiltersRepository>();

        // Конструктор класса HudViewLogical
        private HudViewLogical()
        {
        }

        // Конструктор класса HudViewLogical
        public HudViewLogical(PlayerHud hudData, ScaledArea hudArea, ISwitchProfileDialogObserver switchProfileDialogObserver)
        {
            // Инициализируем объекты, которые необходимы для работы с покерным столом
            dbProvider = Common.Workflow.Get<PlayerNotesProvider>();
            tableStatsRegistry = Common.Workflow.Get<TableStatsRegistry>();
            _preflopChartsDetectionManager = Common.Workflow.Get<PreflopChartsDetectionManager>();
            provider = Common.Workflow.Get<HeroIdProvider>();
            _preparedFiltersRepository = Common.Workflow.Get<PreparedFiltersRepository>();

            // Создаем объект SmartInspector, отвечающий за работу с логированием
            string uid = hudData.ProfileName;
            // The log session key is the profile name. When that is null, the table's HandId as
            // text is used instead, and if Table is also null the key stays null and is passed to
            // GetSession as is.
            if (uid == null)
                uid = hudData.Table?.HandId.ToString();
            // SmartInspector is set only here and is used by the Enter/Leave and log calls of
            // Update, AddShowdownViews and the logging helpers, so each of them relies on the
            // constructor having run to this point.
            SmartInspector = LogSessions.GetSession(uid);
            SmartInspector.EnterMethod($"HudViewLogical.cstr, hudArea = {hudArea}");

            // HudData is the current snapshot. Update moves it into _previousHudData before
            // storing the new one, and the hotkey and refresh handlers read it instead of taking a
            // parameter.
            HudData = hudData;
            // _hudArea supplies the inner size and margins for every position computed after
            // construction. AddStatPageItem logs a warning and adds nothing when it is null.
            _hudArea = hudArea;

            // Проверяем, есть ли сообщение на дисплее, если да, то добавляем в дерево визуализации
            if (hudData.IsCompact)
            {
                // In compact mode only the history text message is added, offset by the configured
                // gaps. No stat items or menu are built, and _noteGroups and StatisticsContext are
                // never assigned in this branch, so they stay null.
                AddLogicalChild(new MessageViewLogical(hudData.HistoryText).WithMargin(
                    ConfigHudGeneral.I.HudAreaGapX,
                    ConfigHudGeneral.I.HudAreaGapY));
            }
            // Иначе при необходимости добавляем представление разрешения стола
            else if (hudData.IsInteractive)
                AddLogicalChild(CreateResolutionView(hudData.WindowHandle, true));
            else
            {
                // Получаем все группы заметок и добавляем их в объект _noteGroups
                _noteGroups = (from NotesContainer notesContainer in hudData.HudSettings.Popup.GetAllNotesContainersDistinct() select notesContainer.NoteGroup).ToList();
                // The note groups come from the popup's distinct notes containers. The same list
                // is later put into every StatisticsViewData built by GetStatisticsViewData.
                SmartInspector.LogInt("_noteGroups.Count", _noteGroups.Count);

                // Вычисляем смещение мест относительно предпочтительного места героя
                if (hudData.Table.DownloadState.IsScreenedHand)
                {
                    // Screened hands use no rotation, so each seat number is later passed to
                    // WrapHelper.WrapValue with an offset of 0.
                    SeatOffset = 0;
                }
                else if (hudData.Table.DownloadState.IsIntegratratedDynamicHand && hudData.Table.HeroSeat > 0)
                {
                    // The offset is the hero's seat minus the room's preferred seat for this table
                    // size. For example, hero in seat 5 with preferred seat 3 gives 2. A null
                    // HeroSeat fails the "> 0" test, so the code falls to the next branch, which
                    // uses the seat of hudData.Player, or 0 when Player is null.
                    SeatOffset = hudData.Table.HeroSeat.Value - ConfigRooms.Instance.GetPreferedSeat(hudData.Table.GetTableInfo().TableSize, hudData.Table.GetRoom());
                }
                else SeatOffset = hudData.Player != null ? hudData.Player.SeatNumber - ConfigRooms.Instance.GetPreferedSeat(hudData.Table.GetTableInfo().TableSize, hudData.Table.GetRoom()) : 0;
                // The offset is logged because every seat-bound position in AddStatPageItem and
                // AddAutoHudView is derived from it.
                SmartInspector.LogInt("Offset", SeatOffset);
                SmartInspector.LogString("hudData.HudProfile", hudData.HudSettings?.Name);
                hudData.Table.LogDebugInfo(SmartInspector);

                // Only these three rooms can get IsLoaded set below. The same list is checked
                // again when deciding whether to clear IsLoaded.
                var supportedRooms = new List<Rooms>() { Rooms.PokerStars, Rooms.IPoker, global::ZenreVex.Poker.Rooms.Winamax };

                // Создаем контекст отображения HUD
                StatisticsContext = new ViewState
                {
                    HandHistory = this,
                    HudProfile = hudData.HudSettings,
                    DisplayMode = hudData.Theme,
                    IsReadOnly = true,
                    PopupProfile = hudData.PopupSettings,
                    FiltersChanged = Common.Workflow.Get<FiltersDataChangedEventAggregator>(),
                    DisplayChanged =
                    DisplayDataAggregator = new DisplayDataChangedEventAggregator(),
                    HotKeyCombo =
                    HotKeyComboAggregator = new HotKeyComboEventAggregator(),
                    PlayerBadgeActivated = Common.Workflow.Get<PlayerBadgeActivatedEventAggregator>(),
                    PlayerBadgeDeactivated = Common.Workflow.Get<PlayerBadgeDeactivatedEventAggregator>(),
                    ExpressionStatChanged = Common.Workflow.Get<ExpressionStatChangedEventAggregator>(),
                    StacksizeChanged =
                    PlayerStacksizeAggregator = new PlayerStacksizeDataChangedEventAggregator(),
                    ProfileStore = hudData.Player,
                    HasHeaderSecondary = hudData.Table.GetTableInfo().TwoTableLayout,
                    UseCompactLayout = AccessGuard.IsStatisticsAllowed(hudData.Table),
                    IsLoaded = hudData.Sources != HandSources.Replayer && supportedRooms.Contains(hudData.Table.GetRoom()) && (hudData.Table.DownloadState.IsDynamic || hudData.Table.DownloadState.ParseResult == null || !hudData.Table.DownloadState.ParseResult.Converter.HasValue),
                    HasHeader = hudData.Sources == HandSources.Replayer,
                    IsHero = !(hudData.Sources == HandSources.Replayer),
                    IsLoadedSecondary = false,
                    IsSelected = !(hudData.Sources == HandSources.Replayer),
                    ColumnCount = (hudData.Table.Hero != null) ? provider.GetHeroId(hudData.Table.Hero.ToNicknameRoom(hudData.Table.GetRoom())) : (byte)0
                };
                // The secondary compact flag starts equal to the primary one. ShouldBeAdded reads
                // it to allow zoom items that hit on hand start.
                StatisticsContext.UseCompactLayoutSecondary = StatisticsContext.UseCompactLayout;

                // IsLoaded is cleared for a supported, non-replayer room when macros are enabled,
                // options are enabled, and no configured room option refers to any supported room.
                // While IsLoaded stays true, ShouldBeAdded uses only the permitted-option checks,
                // and Update skips RefreshPlayerStatistics.
                if (hudData.Sources != HandSources.Replayer &&
                    supportedRooms.Contains(hudData.Table.GetRoom()) && StatisticsContext.IsLoaded && AccessGuard.IsMacrosEnabled() &&
                    !ConfigRooms.Instance.RoomsOptions.Any(e => supportedRooms.Contains(e.Room)) && AppOptions.GetOptionsEnabled())
                {
                    StatisticsContext.IsLoaded = false;
                }

                if (hudData.Sources != HandSources.Replayer && hudData.Table.GetRoom() == Rooms.Pacific && StatisticsContext.IsLoadedSecondary && AccessGuard.NeedsHudAdjustment())
                {
                    StatisticsContext.IsLoadedSecondary = false;
                }

                // IsSelected is true only outside the replayer and is cleared when the low
                // win-rate limit is hit. While it stays true, any stat item that contains a
                // preflop chart is never added; a one-time warning is shown instead.
                if (StatisticsContext.IsSelected && AccessGuard.HitsLowWinRateLimit())
                {
                    StatisticsContext.IsSelected = false;
                }

                // The selected state controls whether auto-HUD views are added for non-hero
                // players. It needs the compact layout, IsLoaded cleared, and auto-HUD both
                // available and enabled in config.
                StatisticsContext.SetSelectedState(StatisticsContext.UseCompactLayout && !StatisticsContext.IsLoaded && AccessGuard.IsAutoHudAvailable() && ConfigAutoHud.Instance.IsAutoHudEnabled);

                // Сортируем игроков по месту и для каждого игрока добавляем его элементы статистики
                foreach (var statsPlayer in hudData.Table.Players.ToList().SortBy(p => (IComparable)p.SeatPosition))
                {
                    // Players are copied with ToList and visited in SeatPosition order. Each
                    // player is handled independently, so skipping one with continue does not
                    // affect the others.
                    statsPlayer.LogInitialAttributes(SmartInspector);

                    // The hero is found by nickname equality with hudData.Player. When Player is
                    // null, the comparison is against null, so isHero is true only for a player
                    // whose nickname is null.
                    bool isHero = statsPlayer.Nickname == hudData.Player?.Nickname;

                    // On dynamic tables without a header, the player is skipped entirely (no stat
                    // items, no auto-HUD) when either fold option is on and the hero's or this
                    // player's IsWinner is set. The skip is cancelled on live or live-unverified
                    // tables that do not display folded players.
                    if ((ConfigHudGeneral.I.HideHudIfHeroFolded && hudData.Table.DownloadState.IsDynamic && hudData.Table.Hero != null && hudData.Table.Hero.IsWinner && !StatisticsContext.HasHeader
                        || ConfigHudGeneral.I.HideHudIfFolded && hudData.Table.DownloadState.IsDynamic && statsPlayer.IsWinner && !StatisticsContext.HasHeader)
                        && !((hudData.Table.DownloadState.IsLive || hudData.Table.DownloadState.IsLiveUnverified) && !hudData.Table.DisplayFoldedPlayers))
                        continue;

                    // The alias key is the integrated alias id when one exists for this nickname
                    // and room. Otherwise it is a nickname-and-room key; see GetPlayerAliasKey.
                    var statsPlayerAliasKey = GetPlayerAliasKey(statsPlayer, hudData.Table.GetRoom());
                    var nicknameInRoom = statsPlayer.Nickname.ToNicknameRoom(hudData.Table.GetRoom());
                    // Stats are loaded from the table registry only for a visible player who is
                    // not the hero in header mode, and only outside review mode. The same flag
                    // becomes the context's ShowPopup, so a player without table stats uses cached
                    // data and gets no popup.
                    bool needGetInitStatsFromDB = hudData.IsPlayerVisible(statsPlayer.Nickname) && !(StatisticsContext.HasHeader && isHero) && !hudData.Table.GetTableInfo().ReviewMode.IsActive;
                    var statisticsViewData = GetStatisticsViewData(statsPlayer, hudData, needGetInitStatsFromDB, statsPlayerAliasKey);
                    // Per-player settings (popup, alias, nickname, stats flag) are chained onto a
                    // Clone of StatisticsContext, and that clone is given to each of this player's
                    // stat items.
                    var psiContext = StatisticsContext.Clone()
                        .SetShowPopup(needGetInitStatsFromDB)
                        .SetPlayerAlias(statisticsViewData.PlayerAliasKey)
                        .SetNicknameRoom(nicknameInRoom)
                        .SetShowStats(isHero);

                    // Items from all stat pages are flattened, so each player is tested against
                    // every configured item.
                    foreach (var statPageItem in hudData.HudSettings.Popup.StatPages.SelectMany(e => e.StatPageItems))
                    {
                        // For the hero, only items that opt in through ShowOnHero are considered.
                        // Every item is considered for other players.
                        if (!isHero || statPageItem.ShowOnHero())
                        {
                            // When statistics are prohibited for this context, only items flagged
                            // ShouldBeShownIfStatisticsProhibited survive.
                            if (psiContext.IsLoadedSecondary && !statPageItem.ShouldBeShownIfStatisticsProhibited)
                            {
                                continue;
                            }

                            // A preflop-chart item under IsSelected is never added.
                            // ShowWarningOnce is called for each such item, and the manager
                            // decides how often the warning actually appears.
                            if (StatisticsContext.IsSelected && _preflopChartsDetectionManager.StatPageItemContainsPreflopChart(statPageItem.IdInPage))
                            {
                                _preflopChartsDetectionManager.ShowWarningOnce();
                            }
                            else if (ShouldBeAdded(nicknameInRoom, statPageItem, hudData, statisticsViewData, psiContext))
                            {
                                // The item view is positioned by seat and item id and added as a
                                // child. Its context is the per-player clone, so later handlers
                                // can reuse it through GetRememberedContext.
                                AddStatPageItem(statPageItem, statsPlayer, hudData, statisticsViewData, psiContext);
                            }
                        }
                    }

                    // Auto-HUD views are added only for non-hero players. Update later finds them
                    // by nickname to feed them new hit filter ids.
                    if (StatisticsContext.GetSelectedState() && !isHero)
                    {
                        AddAutoHudView(statisticsViewData, hudData, statsPlayer);
                    }
                }

                // Добавляем меню HUD в позицию, вычисленную по параметрам стола
                var hudElementPositionParams = new HudElementPositionParams(hudData.Table.GetRoom(), hudData.Table.GetTableInfo().TableSize, hudData.GetGameTypesRange(), 0, Guid.Empty, StatisticsContext.HasHeader);
                // The menu is positioned with seat 0 and Guid.Empty. The same params object is
                // passed to the presenter so OnTableSizeChanged can recompute its position.
                var offset = HudPositioning.GetPosition(hudElementPositionParams, _hudArea.InnerSize(), _hudArea.MarginX, _hudArea.MarginY, (string)null);
                AddLogicalChild(new HudMenuPresenter(hudData.GameTypeSettings, hudData.HudSettings.Id, switchProfileDialogObserver, hudElementPositionParams,
                                        hudData.WindowHandle, StatisticsContext)
                                .WithMargin(offset.X, offset.Y).AlignTopLeft());
                // The last showdown is drawn only when an animator object is present, there is no
                // header, and the config option is on. AddShowdownViews checks the option again
                // itself.
                if (hudData.Animator != null && !StatisticsContext.HasHeader && ConfigHudGeneral.I.ShowLastShowdown)
                {
                    AddShowdownViews(hudData.Animator, hudData, _hudArea);
                }
            }

            // The child summary is logged after every layout branch, including the compact and
            // interactive ones.
            LogElementChildCount();
            SmartInspector.LeaveMethod("HudViewLogical.cstr");
        }

        // Метод AddAutoHudView добавляет элемент AutoHudViewLogical в дерево элементов в классе HudViewLogical
        private void AddAutoHudView(StatisticsViewData statisticsViewData, PlayerHud hudData, PlayerState statsPlayer)
        {
            // seatWidth is the player's seat number passed through WrapValue with the table size
            // and SeatOffset. It is used as the seat argument of the position params, not as a
            // width.
            var seatWidth = WrapHelper.WrapValue(statsPlayer.SeatNumber, hudData.Table.GetTableInfo().TableSize, SeatOffset);
            // The params are built twice with identical arguments: once here to compute the
            // margin, and once inside the view, where OnTableSizeChanged reads them. Both copies
            // must stay equal or the element moves after a resize.
            var offset1 = HudPositioning.GetPosition(new HudElementPositionParams(
                                hudData.Table.GetRoom(),
                                hudData.Table.GetTableInfo().TableSize,
                                hudData.GetGameTypesRange(),
                                seatWidth,
                                Guid.Empty, StatisticsContext.HasHeader,
                                false, true),
                _hudArea.InnerSize(),
                _hudArea.MarginX,
                _hudArea.MarginY,
                (string)null);
            // The auto-HUD context combines the filter graph for the table's FiltersOwner, the
            // player's statistics, the shared StatisticsContext and the auto-HUD config. Hit
            // filter ids come from the player's data, or are null when FindPlayerData finds none.
            AddLogicalChild(new AutoHudViewLogical(new AutoHudContext(_preparedFiltersRepository.GetFiltersGraphToImport(hudData.Table.FiltersOwner),
                                                      statisticsViewData,
                                                      StatisticsContext,
                                                      ConfigAutoHud.Instance),
                                                      hudData.FindPlayerData(statsPlayer.Nickname)?.HitedDisplayFiltersIds,
                                                      new HudElementPositionParams(
                                                          hudData.Table.GetRoom(),
                                                          hudData.Table.GetTableInfo().TableSize,
                                                          hudData.GetGameTypesRange(),
                                                          seatWidth,
                                                          Guid.Empty, StatisticsContext.HasHeader,
                                                          false, true))
                                    .WithMargin(offset1.X, offset1.Y)
                                    .AlignTopLeft());
        }

        // Метод ShouldBeAdded определяет, следует ли добавлять элемент статистики для игрока
        private bool ShouldBeAdded(NicknameRoom nicknameInRoom, StatPageItem statPageItem, PlayerHud hudData, StatisticsViewData statisticsViewData, ViewState psiContext)
        {
            // An item without display options is always shown. Every branch below applies only to
            // items with options.
            if (statPageItem.DisplayOptions == null)
                return true;

            // With IsLoaded set, zoom dynamic tables use the permitted-options check and static
            // tables use the previous-hand variant. Non-zoom dynamic tables fall through to the
            // general checks.
            if (psiContext.IsLoaded)
            {
                if (hudData.Table.IsZoom && hudData.Table.DownloadState.IsDynamic)
                {
                    return DisplayOptionsHelper.HitsPokerStarsPermittedOptions(hudData.Table, statPageItem.DisplayOptions);
                }

                if (!hudData.Table.DownloadState.IsDynamic)
                {
                    return DisplayOptionsHelper.HitsPokerStarsPermittedOptionBasedOnPreviousHand(hudData.Table,
                        statPageItem.DisplayOptions);
                }
            }

            // On zoom dynamic tables, an item is allowed when the secondary compact layout is on
            // and its options hit at hand start. "Not a reg" is passed as the negation of IsReg,
            // and a missing ContentFilterId is passed as 0.
            if (StatisticsContext.UseCompactLayoutSecondary && hudData.Table.IsZoom && hudData.Table.DownloadState.IsDynamic
                && DisplayOptionsHelper.HitsOnHandStart(hudData.Table, statisticsViewData.PlayerInHand, hudData.Player, statPageItem.DisplayOptions,
                                                                       statisticsViewData.HandsCount, !statisticsViewData.IsReg, statisticsViewData.GameTypeStatData,
                                                                       statPageItem.ContentFilterId ?? 0))
            {
                return true;
            }

            // Static (non-dynamic) tables are judged on the initial options evaluated against the
            // previous hand.
            if (!hudData.Table.DownloadState.IsDynamic && DisplayOptionsHelper.HitsInitialOptionsBasedOnPreviousHand(
                hudData.Table, statisticsViewData.PlayerInHand, hudData.Player, statPageItem.DisplayOptions,
                statisticsViewData.HandsCount, !statisticsViewData.IsReg, statisticsViewData.GameTypeStatData, statPageItem.ContentFilterId ?? 0))
            {
                return true;
            }

            // Non-zoom dynamic tables need both checks to pass: the initial options, and the
            // dynamic options against this player's entry in PlayerDisplayData, which is found by
            // nickname-and-room and may be null.
            if (!hudData.Table.IsZoom && hudData.Table.DownloadState.IsDynamic
                && DisplayOptionsHelper.HitsInitialOptions(hudData.Table, statisticsViewData.PlayerInHand, hudData.Player, statPageItem.DisplayOptions,
                                                                       statisticsViewData.HandsCount, !statisticsViewData.IsReg, statisticsViewData.GameTypeStatData,
                                                                       statPageItem.ContentFilterId ?? 0)
                && DisplayOptionsHelper.HitsDynamicOptions(statPageItem.DisplayOptions, hudData.PlayerDisplayData.FirstOrDefault(e => e.Player.Equals(nicknameInRoom))))
            {
                return true;
            }

            // Any other case is rejected, for example a zoom dynamic table without the secondary
            // compact layout whose options do not hit at hand start.
            return false;
        }

        // Метод обновляет текущее состояние игрового поля
        public void Update(PlayerHud hudData)
        {
            // Проверяем наличие данных, если они отсутствуют, то выбрасываем исключение
            if (hudData == null)
                throw new ArgumentNullException("hudData");

            // EnterMethod is paired with the LeaveMethod after the catch, so the pair still closes
            // when the body throws.
            SmartInspector.EnterMethod("HudViewLogical.Update");

            // Any exception in the body is logged once through the Hud session and swallowed.
            // Children changed before the failure stay changed, and HudData already holds the new
            // snapshot.
            try
            {
                // Сохраняем данные, которые будут необходимы для обработки
                _previousHudData = HudData;
                // The old snapshot is kept so each player's dynamic data can be compared with its
                // previous value below.
                HudData = hudData;

                // Логируем данные игроков
                hudData.LogPlayerData(SmartInspector);

                // Проверяем наличие динамических данных игроков
                if (hudData.PlayerDisplayData != null)
                {
                    // Each player's dynamic data passes through four independent steps: refresh on
                    // change, hide on fold, restore in header mode, and update the auto-HUD.
                    foreach (PlayerDynamicDisplayData state in hudData.PlayerDisplayData)
                    {
                        bool isHero = state.Player.Nickname == hudData.Player?.Nickname;
                        // The previous entry is matched by nickname. It is null when the old
                        // snapshot IsEmpty or has no such player, and a null entry counts as
                        // changed.
                        var previousDynamicDisplayData = _previousHudData.IsEmpty ? null : _previousHudData.PlayerDisplayData?.FirstOrDefault(e => object.Equals(e.Player.Nickname, state.Player.Nickname));

                        // Refresh and publish happen only when IsLoaded is cleared and the compact
                        // layout is on, the same conditions RefreshPlayerStatistics itself
                        // rechecks.
                        if (!StatisticsContext.IsLoaded && StatisticsContext.UseCompactLayout)
                        {
                            // Если данные изменились, то обновляем статистику и публикуем изменение
                            if (previousDynamicDisplayData == null || !state.Equals(previousDynamicDisplayData))
                            {
                                // Changed data first rebuilds this player's items, then is
                                // published to DisplayDataAggregator subscribers, which are the
                                // views that received this aggregator through StatisticsContext.
                                RefreshPlayerStatistics(state);
                                DisplayDataAggregator.Publish(state);
                            }
                        }

                        // Скрываем элементы сфолдивших игроков
                        if (!StatisticsContext.IsLoadedSecondary && AccessGuard.IsPlayerAvailable(hudData.Table))
                        {
                            // Hiding applies on non-live tables, or on live tables that display
                            // folded players. A player is hidden when folded with HideHudIfFolded,
                            // or when the hero has folded with HideHudIfHeroFolded and there is no
                            // header.
                            if ((!HudData.Table.DownloadState.IsLive && !HudData.Table.DownloadState.IsLiveUnverified || HudData.Table.DisplayFoldedPlayers)
                                && (state.IsFolded && ConfigHudGeneral.I.HideHudIfFolded || state.IsHeroFolded && ConfigHudGeneral.I.HideHudIfHeroFolded && !StatisticsContext.HasHeader))
                            {
                                // Создаем список элементов игрока
                                var items = Children.OfType<StatPageItemViewLogical>().Where(e => e.Player.Equals(state.Player)).ToList();

                                // Удаляем элементы из дерева
                                foreach (var child in items)
                                {
                                    // Items are collected with ToList before removal, so Children
                                    // is not changed while it is being enumerated. Stats tables
                                    // that have cells shown after a fold stay in the tree but are
                                    // deactivated.
                                    if (child.FirstChild is StatsTableViewLogical statsTable)
                                    {
                                        if (statsTable.HasCellsShownAfterFold())
                                        {
                                            // Таблица с ячейками, видимыми после фолда, остается, но деактивируется
                                            statsTable.Deactivate();
                                        }
                                        else
                                        {
                                            Children.Remove(child);
                                        }
                                    }
                                    else
                                    {
                                        Children.Remove(child);
                                    }
                                }

                                // Ставим флаг на обновление
                                if (items.Count > 0)
                                    RequiresUpdate = true;
                            }
                        }

                        // In header mode, items for a player who is not folded are restored when
                        // HideHudIfFolded is on, reversing the removal above once the player is
                        // back in the hand.
                        if (StatisticsContext.HasHeader && !state.IsFolded && ConfigHudGeneral.I.HideHudIfFolded && AccessGuard.IsPlayerAvailable(hudData.Table))
                        {
                            // An existing item's context is reused so the player's alias choices
                            // survive. Only when the player has no item left is a new clone of
                            // StatisticsContext built.
                            var psiContext = GetRememberedContext(state.Player) ?? StatisticsContext.Clone().SetNicknameRoom(state.Player).SetShowPopup(hudData.IsPlayerVisible(state.Player.Nickname));
                            // ShowPopup of the chosen context decides whether stats come from the
                            // table registry or the cache.
                            var statisticsViewData = GetStatisticsViewData(hudData.Table.FindPlayer(state.Player.Nickname), hudData, psiContext.ShowPopup);

                            foreach (var statPageItem in hudData.HudSettings.Popup.StatPages.SelectMany(e => e.StatPageItems).ToList())
                            {
                                // This block runs only with HasHeader set, so every item is
                                // skipped for the hero here.
                                if (isHero && (!statPageItem.ShowOnHero() || StatisticsContext.HasHeader))
                                    continue;
                                // When statistics are prohibited, only items flagged
                                // ShouldBeShownIfStatisticsProhibited pass, as in the constructor.
                                if (psiContext.IsLoadedSecondary && !statPageItem.ShouldBeShownIfStatisticsProhibited)
                                    continue;

                                // The empty if-body means "keep the item". Zoom tables need a hit
                                // at hand start; other tables need both the initial and the
                                // dynamic options to hit. Any item that misses is skipped.
                                if (statPageItem.DisplayOptions != null)
                                {
                                    if (hudData.Table.IsZoom && DisplayOptionsHelper.HitsOnHandStart(
                                        hudData.Table, statisticsViewData.PlayerInHand, hudData.Player, statPageItem.DisplayOptions,
                                        statisticsViewData.HandsCount, !statisticsViewData.IsReg, statisticsViewData.GameTypeStatData, statPageItem.ContentFilterId ?? 0)
                                        || !hudData.Table.IsZoom && DisplayOptionsHelper.HitsInitialOptions(
                                             hudData.Table, statisticsViewData.PlayerInHand, hudData.Player, statPageItem.DisplayOptions, statisticsViewData.HandsCount, !statisticsViewData.IsReg, statisticsViewData.GameTypeStatData, statPageItem.ContentFilterId ?? 0) &&
                                                DisplayOptionsHelper.HitsDynamicOptions(statPageItem.DisplayOptions, hudData.PlayerDisplayData.FirstOrDefault(e => e.Player.Equals(state.Player))))
                                    {
                                    }
                                    else
                                        continue;
                                }

                                // A view counts as a duplicate when it has the same StatPageItem
                                // reference and the same player. Only items with no such view are
                                // added.
                                var psiWithSameItem = Children.OfType<StatPageItemViewLogical>().FirstOrDefault(e => e.StatPageItem == statPageItem && object.Equals(e.Player, state.Player));
                                if (psiWithSameItem == null)
                                {
                                    AddStatPageItem(statPageItem, statisticsViewData.PlayerInHand, hudData, statisticsViewData, psiContext);
                                    RequiresUpdate = true;
                                }
                                else
                                {
                                    // An existing stats table that is currently updating is reset
                                    // with the new dynamic state rather than rebuilt.
                                    if (psiWithSameItem.FirstChild is StatsTableViewLogical statTable && statTable.IsUpdating)
                                    {
                                        statTable.ResetAndApply(state);
                                    }
                                }
                            }
                        }

                        // Auto-HUD views are matched by the nickname of their stored PlayerInHand
                        // and receive the new hit filter ids. The hero has no auto-HUD view, so
                        // the hero is skipped.
                        if (!isHero)
                        {
                            foreach (AutoHudViewLogical autoHudView in Children.OfType<AutoHudViewLogical>())
                            {
                                if (autoHudView.Ctx.StatisticsViewData.PlayerInHand.Nickname == state.Player.Nickname)
                                    autoHudView.Update(state.HitedDisplayFiltersIds);
                            }
                        }
                    }
                }

                // Обновляем размер стека игроков
                foreach (PlayerState statsPlayer in hudData.Table.Players)
                {
                    // Stack sizes are pushed for every table player on each update, whether or not
                    // dynamic data was present. The null-conditional call covers the compact and
                    // interactive layouts, where the aggregator is never created.
                    PlayerStacksizeAggregator?.OnStacksizeDataChanged(statsPlayer, hudData.Table.GetRoom());
                }

                // The child summary is logged after each successful update.
                LogElementChildCount();
            }
            catch (Exception ex)
            {
                // Exceptions are logged once per distinct failure through the Hud session rather
                // than this table's session.
                LogSessions.Hud.LogExceptionUnique("in HudViewLogical.Update", ex);
            }

            SmartInspector.LeaveMethod("HudViewLogical.Update");
        }

        // Этот метод возвращает объект PlayerAliasKey, который используется для идентификации игрока в базе данных
        private PlayerAliasKey GetPlayerAliasKey(PlayerState player, Rooms room)
        {
            // Ищем интегрированный алиас по нику игрока и комнате
            PlayerAlias alias = AliasHelper.FindIntegratedAlias(player.Nickname, room);

            // Если интегрированный алиас не найден, возвращаем ключ по нику и комнате
            if (alias == null)
            {
                // Without an integrated alias, the key identifies the single nickname in the given
                // room.
                return ZenreVex.Model.PlayerAliasKeyExtensions.ToPlayerAliasKey(player.Nickname, room);
            }

            // Если интегрированный алиас найден, возвращаем объект PlayerAliasKey с AliasId равным Id найденного алиаса
            return new PlayerAliasKey()
            {
                AliasId = alias.Id
            };
        }

        // Этот метод возвращает объект PlayerAliasKey, который используется для идентификации игрока в базе данных
        private PlayerAliasKey GetPlayerAliasKey(NicknameRoom nicknameRoom)
        {
            // Ищем интегрированный алиас по нику игрока и комнате
            PlayerAlias playerAlias = AliasHelper.FindIntegratedAlias(nicknameRoom.Nickname, nicknameRoom.Room);

            // Если интегрированный алиас не найден, возвращаем ключ по нику и комнате
            if (playerAlias == null)
            {
                // This overload does the same lookup from a NicknameRoom, for callers that hold a
                // room-qualified nickname instead of a PlayerState.
                return ZenreVex.Model.PlayerAliasKeyExtensions.ToPlayerAliasKey(nicknameRoom.Nickname, nicknameRoom.Room);
            }

            // Если интегрированный алиас найден, возвращаем объект PlayerAliasKey с AliasId равным Id найденного алиаса
            return new PlayerAliasKey()
            {
                AliasId = playerAlias.Id
            };
        }

        // Этот метод получает данные о StatisticsViewData для игрока
        private StatisticsViewData GetStatisticsViewData(
            PlayerState player, PlayerHud hudData, bool loadFromTable, PlayerAliasKey aliasKey = default(PlayerAliasKey))
        {
            // Если ключ не передан - вычисляем его
            if (aliasKey.IsDefault())
            {
                // A default key means no key was passed in, so it is computed from the player's
                // nickname and the table's room.
                aliasKey = GetPlayerAliasKey(player, hudData.Table.GetRoom());
            }

            PlayerStatisticsData playerStatisticsData;

            // Если загружать статистику стола не нужно, берем данные из кэша
            if (!loadFromTable)
            {
                // The cache path uses the alias key, so an integrated alias yields the alias's
                // combined statistics.
                playerStatisticsData = PsdCacheHelper.GetPsd(aliasKey);
            }
            else
            { // Иначе получаем статистику игрока по столу
                // Table statistics are keyed by window handle and zoom flag. When none are
                // registered, an empty record for the nickname in this room is used, so Psd is
                // never null on this path.
                playerStatisticsData = tableStatsRegistry.GetPlayerStatistics(
                    new TableKey
                    {
                        Handle = hudData.WindowHandle,
                        IsZoom = hudData.GetGameTypesRange().IsZoom,
                    }, player.Nickname) ?? new PlayerStatisticsData { Player = player.Nickname.ToNicknameRoom(hudData.Table.GetRoom()) };
            }

            // Инициализируем объект StatisticsViewData и добавляем в него данные, необходимые для отображения
            var result = new StatisticsViewData()
            {
                Psd = playerStatisticsData
            };
            // Table-loaded data always gets a single-player key and ignores the alias, while
            // cached data keeps the alias key it was loaded with.
            result.PlayerAliasKey = loadFromTable ? PlayerAliasKey.FromSinglePlayer(player.Nickname, hudData.Table.GetRoom()) : aliasKey;
            // Hand count and game-type data are both taken for the table's current GameTypeProfile
            // id.
            result.HandsCount = playerStatisticsData.GetHandsCount(hudData.Table.GameTypeProfile.Id);

            result.GameTypeStatData =
                playerStatisticsData.GetGameTypeDataFull(hudData.Table.GameTypeProfile.Id);
            result.CurrentHand = hudData.Table;
            result.GameTypeProfile = hudData.Table.GameTypeProfile;
            // _noteGroups is shared by reference with every view data. It is null when the
            // instance was built in a compact or interactive layout.
            result.NoteGroups = this._noteGroups;
            result.PlayerNotes = ZenreVex.Database.PlayerAliasNotesProvider.GetNotes(aliasKey);
            result.FilterIdsWithNotes =
                    ZenreVex.Database.PlayerAliasNotesProvider.GetNotes(aliasKey).GetFilterIdsWithNotes();
            result.PlayerInHand = player;
            // The dynamic data is the entry for this nickname, or null when PlayerDisplayData is
            // null or has no such player.
            result.PlayerDynamicDisplayData = hudData.PlayerDisplayData?.FirstOrDefault(e => e.Player.Nickname == player.Nickname);

            return result;
        }

        // Метод AddStatPageItem добавляет элемент статистики игрока на HUD
        private void AddStatPageItem(StatPageItem statPageItem, PlayerState player, PlayerHud hudData, StatisticsViewData statisticsViewData, ViewState context)
        {
            // The first four checks throw for missing arguments. A missing _hudArea is only logged
            // and the item is skipped.
            if (statPageItem == null)
                throw new ArgumentNullException("statPageItem");
            if (player == null)
                throw new ArgumentNullException("player");
            if (hudData == null)
                throw new ArgumentNullException("hudData");
            if (hudData.Table == null)
                throw new ArgumentNullException("hudData.Hand");

            if (_hudArea == null)
            {
                LogSessions.Hud.LogWarning($"Failed to add statpageitem \"{statPageItem.Content}\" for player \"{player.Nickname}\"(hand #{hudData.Table.GameNumber}) because _hudArea (HudTableArea) is null in HudViewLogical.AddStatPageItem");
                return;
            }

            // Получаем место игрока с учетом смещения и вычисляем позицию элемента
            int seatWidth = WrapHelper.WrapValue(player.SeatNumber, hudData.Table.GetTableInfo().TableSize, SeatOffset);
            // The item's IdInPage takes the Guid slot of the params. The params are stored in the
            // view so OnTableSizeChanged can recompute the same position for a new table area.
            var playerPositionParams = new HudElementPositionParams(
                hudData.Table.GetRoom(),
                hudData.Table.GetTableInfo().TableSize,
                hudData.GetGameTypesRange(),
                seatWidth,
                statPageItem.IdInPage, StatisticsContext.HasHeader);
            // The computed point becomes the element's top-left margin inside the HUD grid.
            var offset1 = HudPositioning.GetPosition(playerPositionParams,
                _hudArea.InnerSize(),
                _hudArea.MarginX,
                _hudArea.MarginY,
                (string)null);

            // Добавляем новый элемент StatPageItemViewLogical
            AddLogicalChild(new StatPageItemViewLogical(statPageItem, statisticsViewData, context, playerPositionParams).WithMargin(offset1.X, offset1.Y).AlignTopLeft());
        }

        // Метод добавляет на HUD карты последнего шоудауна
        public void AddShowdownViews(ShowdownInfo info, PlayerHud hudData, ScaledArea hudArea)
        {
            // Any exception while building showdown views is logged through SmartInspector and
            // swallowed. Views added before the failure stay in place.
            try
            {
                // Проверка на наличие данных в параметре
                if (info.GetPlayerCards() == null || info.GetPlayerCards().Count == 0 || !ConfigHudGeneral.I.ShowLastShowdown)
                    return;

                // The board view uses seat 0 and trailing flags false, true, false. It is added
                // only when the showdown has a board.
                if (info.GetBoard() != null)
                {
                    var positionParams = new HudElementPositionParams(hudData.Table.GetRoom(), hudData.Table.GetTableInfo().TableSize, hudData.GetGameTypesRange(), 0, Guid.Empty, false, true, false);
                    var offset3 = HudPositioning.GetPosition(positionParams, hudArea.InnerSize(),
                        _hudArea.MarginX,
                        _hudArea.MarginY,
                        (string)null);
                    // Добавляем представление борда
                    AddLogicalChild(new ShowdownBoardView(info.GetBoard(), StatisticsContext, positionParams)
                                    .WithMargin(offset3.X, offset3.Y).AlignTopLeft());
                }

                foreach (ShowdownSeatState item in info.GetPlayerCards())
                {
                    // The offset is recomputed from the showdown hand rather than from SeatOffset:
                    // the hero's seat minus the preferred seat, or 0 with no hero or a screened
                    // hand. For example, hero seat 4 with preferred seat 1 gives 3.
                    int num2 = ((info.GetHand().Hero != null && !info.GetHand().DownloadState.IsScreenedHand) ? (info.GetHand().Hero.SeatNumber - ConfigRooms.Instance.GetPreferedSeat(hudData.Table.GetTableInfo().TableSize, hudData.Table.GetRoom())) : 0);
                    // Each shown seat is placed through WrapValue using the showdown hand's table
                    // size and the offset computed above.
                    HudElementPositionParams positionParams2 = new HudElementPositionParams(
                        hudData.Table.GetRoom(),
                        hudData.Table.GetTableInfo().TableSize,
                        hudData.GetGameTypesRange(),
                        WrapHelper.WrapValue(item.GetSeat(), info.GetHand().GetTableInfo().TableSize, num2), Guid.Empty, false, true, false);
                    var offset2 = HudPositioning.GetPosition(positionParams2, hudArea.InnerSize(),
                        _hudArea.MarginX,
                        _hudArea.MarginY,
                        (string)null);
                    // Добавляем представление карт игрока
                    AddLogicalChild(new ShowdownSeatView(item.GetSeat(), StatisticsContext, positionParams2, item)
                                    .WithMargin(offset2.X, offset2.Y).AlignTopLeft());
                }
            }
            catch (Exception exception)
            {
                SmartInspector?.LogException("in HudViewLogial.AddShowdownHudView", exception);
            }
        }

        // Метод AddLastShowdown добавляет на HUD данные последнего шоудауна
        public void AddLastShowdown(ShowdownInfo info)
        {
            // The last showdown is drawn on the current snapshot and area. RequiresUpdate is set
            // even when AddShowdownViews adds nothing.
            if (info == null)
                throw new ArgumentNullException("info");

            // Если настройка на отображение последнего шоудауна отключена, возвращаемся из метода
            if (!ConfigHudGeneral.I.ShowLastShowdown)
                return;

            // Показываем данные шоудауна
            AddShowdownViews(info, HudData, _hudArea);

            // Запрашиваем обновление
            RequiresUpdate = true;
        }

        /// <summary>
        /// Toggles the items bound to the pressed combo: existing views of those items are removed,
        /// and the items are added when no view is found. Nothing happens while statistics are
        /// prohibited.
        /// </summary>
        public void OnHotKeyComboPressed(HotKeyCombo combo)
        {
            if (StatisticsContext.IsLoadedSecondary)
                return;

            var itemsToAdd = new List<StatPageItem>();
            var itemsToRemove = new List<StatPageItemViewLogical>();
            // Only items whose display options carry a combo equal to the pressed one (by IsSame)
            // are considered. Items with no options or no combo are excluded.
            foreach (var statPageItem in HudData.HudSettings.Popup.StatPages.SelectMany(e => e.StatPageItems).Where(e => e.DisplayOptions?.HotKeyCombo?.IsSame(combo) ?? false))
            {
                // Views match by HasSameId, so the view of every player is collected for removal
                // at once.
                itemsToRemove.AddRange(Children.OfType<StatPageItemViewLogical>().Where(e => e.StatPageItem.HasSameId(statPageItem)));
                // itemsToRemove accumulates over the loop, so an item is queued for adding only
                // while no view has been collected for it or for any earlier matching item.
                if (itemsToRemove.Count == 0)
                    itemsToAdd.Add(statPageItem);
            }

            // Items are added only for players the snapshot says should show a HUD.
            foreach (var statsPlayer in HudData.Table.Players.Where(e => HudData.ShouldShowHud(e.Nickname)))
            {
                // The shared context's ShowPopup decides between table stats and cached stats for
                // every player here.
                var statisticsViewData = GetStatisticsViewData(statsPlayer, HudData, StatisticsContext.ShowPopup, GetPlayerAliasKey(statsPlayer.ToNicknameRoom(HudData.Table.GetRoom())));
                var psiContext = GetPsiContext(statsPlayer.Nickname, statsPlayer.IsHero, statisticsViewData.PlayerAliasKey);

                foreach (var statPageItem in itemsToAdd)
                {
                    AddStatPageItem(statPageItem, statsPlayer, HudData, statisticsViewData, psiContext);
                }
            }

            // Removed views are flagged IsRemovedFromVisualTree after leaving Children.
            foreach (var psiItem in itemsToRemove)
            {
                Children.Remove(psiItem);
                psiItem.IsRemovedFromVisualTree = true;
            }

            // RequiresUpdate is set only when something was queued for removal or addition.
            if (itemsToRemove.Count > 0 || itemsToAdd.Count > 0)
                RequiresUpdate = true;

            // Subscribers are notified of the press even when no items changed.
            HotKeyComboAggregator?.PublishHotKeyComboPressed(combo);
        }

        /// <summary>
        /// Builds a per-player context from StatisticsContext in the same way as the constructor,
        /// except that popup visibility comes from IsPlayerVisible alone.
        /// </summary>
        private ViewState GetPsiContext(string nickname, bool isHero, PlayerAliasKey aliasKey)
        {
            return StatisticsContext.Clone()
                .SetNicknameRoom(nickname.ToNicknameRoom(HudData.Table.GetRoom()))
                .SetShowPopup(HudData.IsPlayerVisible(nickname))
                .SetShowStats(isHero)
                .SetPlayerAlias(aliasKey);
        }

        /// <summary>
        /// Reverses a press for items marked RollbackOnHotKeyReleased: items shown on press are
        /// removed, and items hidden on press are added back for each shown player.
        /// </summary>
        public void OnHotKeyComboReleased(HotKeyCombo combo)
        {
            if (StatisticsContext.IsLoadedSecondary)
                return;

            var psiWithSameCombo = new List<StatPageItemViewLogical>();

            // Matching views are materialized into a list first, so Children is not changed during
            // the enumeration.
            foreach (var v in Children.OfType<StatPageItemViewLogical>().Where(e => e.StatPageItem.DisplayOptions?.HotKeyCombo != null && e.StatPageItem.DisplayOptions.HotKeyCombo.IsSame(combo) && !e.StatPageItem.DisplayOptions.HideOnHotKeyPressed && e.StatPageItem.DisplayOptions.RollbackOnHotKeyReleased))
            {
                psiWithSameCombo.Add(v);
            }

            foreach (var v in psiWithSameCombo)
            {
                Children.Remove(v);
                v.IsRemovedFromVisualTree = true;
            }

            var psIds = new List<StatPageItem>();
            // Items that hide on press and roll back on release are collected here so the loop
            // below can re-add them.
            foreach (var v in HudData.HudSettings.Popup.StatPages.SelectMany(e => e.StatPageItems).Where(e =>
                e.DisplayOptions?.HotKeyCombo != null && e.DisplayOptions.HotKeyCombo.IsSame(combo) && e.DisplayOptions.HideOnHotKeyPressed && e.DisplayOptions.RollbackOnHotKeyReleased))
            {
                psIds.Add(v);
            }

            // Re-adding follows the same per-player path as the press handler, including the
            // ShouldShowHud filter.
            foreach (var statsPlayer in HudData.Table.Players.Where(e => HudData.ShouldShowHud(e.Nickname)))
            {
                var statisticsViewData = GetStatisticsViewData(statsPlayer, HudData, StatisticsContext.ShowPopup, GetPlayerAliasKey(statsPlayer.ToNicknameRoom(HudData.Table.GetRoom())));
                var psiContext = GetPsiContext(statsPlayer.Nickname, statsPlayer.IsHero, statisticsViewData.PlayerAliasKey);

                foreach (var statPageItem in psIds)
                {
                    AddStatPageItem(statPageItem, statsPlayer, HudData, statisticsViewData, psiContext);
                }
            }

            // RequiresUpdate is set when anything was removed or queued for re-adding.
            if (psiWithSameCombo.Count > 0 || psIds.Count > 0)
                RequiresUpdate = true;

            // Subscribers are notified of the release even when no items changed.
            HotKeyComboAggregator?.PublishHotKeyComboReleased(combo);
        }

        // Метод обновляет элементы статистики игрока по его динамическим данным
        public void RefreshPlayerStatistics(PlayerDynamicDisplayData displayData)
        {
            // The hero is never refreshed here, and nothing happens while statistics are
            // prohibited or without the compact layout.
            if (HudData.Player?.Nickname == displayData.Player.Nickname)
                return;

            if (StatisticsContext.IsLoadedSecondary)
                return;

            if (!StatisticsContext.UseCompactLayout)
                return;

            // The player's remembered context is preferred so alias choices persist. Otherwise a
            // fresh clone carries the player and popup visibility.
            var psiContext = GetRememberedContext(displayData.Player) ?? StatisticsContext.Clone().SetNicknameRoom(displayData.Player).SetShowPopup(HudData.IsPlayerVisible(displayData.Player.Nickname));

            // Only this player's items with display options that no longer hit the new dynamic
            // data are taken down. Items without options are never removed here.
            var tbList = Children.OfType<StatPageItemViewLogical>().Where(e =>
                e.Player.Equals(displayData.Player) &&
                e.StatPageItem.DisplayOptions != null &&
                !DisplayOptionsHelper.HitsDynamicOptions(e.StatPageItem.DisplayOptions, displayData)).Cast<FrameworkElementLogical>().ToList();
            // Stats tables with cells shown after a fold are deactivated instead of removed, but
            // every taken item, including deactivated ones, is flagged IsRemovedFromVisualTree.
            tbList.ForEach(e =>
            {
                if (e.FirstChild is StatsTableViewLogical statsTable)
                {
                    if (statsTable.HasCellsShownAfterFold())
                    {
                        statsTable.Deactivate();
                    }
                    else
                    {
                        Children.Remove(e);
                    }
                }
                else
                {
                    Children.Remove(e);
                }

                e.IsRemovedFromVisualTree = true;
            });

            if (tbList.Count > 0)
                RequiresUpdate = true;

            // Removal applies to everyone, but adding is skipped for the table's hero found by
            // nickname.
            var sPlayer = HudData.Table.FindPlayer(displayData.Player.Nickname);
            if (HudData.Table.Hero != null && HudData.Table.Hero == sPlayer)
                return;
            // Hand count falls back to 0 and game-type data to null when the cache has no data for
            // the alias key.
            var statisticsViewKey = GetPlayerAliasKey(displayData.Player);
            var psdForStatisticsViewKey = PsdCacheHelper.GetPsd(statisticsViewKey);
            var handsCount = psdForStatisticsViewKey?.GetHandsCount(HudData.Table.GameTypeProfile.Id) ?? 0;
            var gameTypeStatData = psdForStatisticsViewKey?.GetGameTypeDataFull(HudData.Table.GameTypeProfile.Id);

            // Candidates are filtered by CanAddStatPageItem, which also skips items this player
            // already shows.
            foreach (var statPageItem in HudData.HudSettings.Popup.StatPages.SelectMany(e => e.StatPageItems).Where(item =>
                CanAddStatPageItem(item, displayData, sPlayer, handsCount, gameTypeStatData)))
            {
                // Each added item builds its own view data, which follows ShowPopup of the context
                // to choose table or cached stats.
                AddStatPageItem(statPageItem, sPlayer, HudData, GetStatisticsViewData(sPlayer, HudData, psiContext.ShowPopup, statisticsViewKey), psiContext);
                RequiresUpdate = true;
            }
        }

        /// <summary>
        /// Returns true for items that may appear mid-hand. With options, the item must either miss
        /// on start but hit on action, or be in header mode with fold-hiding; both the dynamic and
        /// initial options must also hit. Without options, header mode, HideHudIfFolded and a
        /// not-folded player suffice.
        /// </summary>
        private bool CanAddStatPageItem(StatPageItem item, PlayerDynamicDisplayData displayData, PlayerState player, int handsCount, GameTypeStatData gameTypeStatData)
        {
            if (item.DisplayOptions != null
                && (item.DisplayOptions.CanMissOnStartButHitOnAction()
                    || StatisticsContext.HasHeader && (item.DisplayOptions.HideWhenPlayerFolded || ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded))
                && DisplayOptionsHelper.HitsDynamicOptions(item.DisplayOptions, displayData)
                && DisplayOptionsHelper.HitsInitialOptions(HudData.Table, player, HudData.Player, item.DisplayOptions, handsCount, !GetStatisticsViewData(player, HudData, false, GetPlayerAliasKey(displayData.Player)).IsReg, gameTypeStatData, item.ContentFilterId ?? 0)
                || StatisticsContext.HasHeader && item.DisplayOptions == null && ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded)
            {
                // Even when the rules pass, an item is rejected if this player already shows a
                // view with the same IdInPage.
                return !Children.OfType<StatPageItemViewLogical>().Any(e => e.StatPageItem.IdInPage == item.IdInPage && e.Player.Equals(displayData.Player));
            }

            return false;
        }

        // Метод пересоздает элементы статистики игрока, включая или выключая использование алиаса
        public void ToggleAliasForNickname(string nickname, bool enableAlias)
        {
            // A null nickname throws. Nothing changes while statistics are prohibited or when the
            // player is not found at the table.
            if (nickname == null)
                throw new ArgumentNullException("nickname");

            if (StatisticsContext.IsLoadedSecondary)
            {
                return;
            }

            // Only views with a player set and a matching nickname are rebuilt. The room is not
            // compared.
            var viewLogicals = Children.OfType<StatPageItemViewLogical>().Where(e => e.Player.HasValue && e.Player.Value.Nickname == nickname).ToList();
            if (viewLogicals.Count > 0)
            {
                var statsPlayer = HudData.Table.FindPlayer(nickname);
                if (statsPlayer == null)
                    return;

                foreach (var playerStatisticsViewLogical in viewLogicals)
                {
                    PlayerAliasKey statsTableAliasKey;
                    // Enabling moves the view's own alias key to SecondaryPlayerAlias and replaces
                    // the selected alias with a single-player key for the selected room, but only
                    // when the selected key is an alias and a room is selected.
                    if (enableAlias)
                    {
                        if (playerStatisticsViewLogical.Context.SelectedPlayerAlias.HasValue)
                        {
                            statsTableAliasKey = playerStatisticsViewLogical.Context.SelectedPlayerAlias.Value;
                            if (statsTableAliasKey.IsAlias && playerStatisticsViewLogical.Context.SelectedRoom.HasValue)
                            {
                                playerStatisticsViewLogical.Context.SecondaryPlayerAlias = playerStatisticsViewLogical.PlayerAliasKey;
                                playerStatisticsViewLogical.Context.SelectedPlayerAlias =
                                    PlayerAliasKey.FromSinglePlayer(playerStatisticsViewLogical.Context.SelectedRoom.Value);
                            }
                        }
                    }
                    else if (playerStatisticsViewLogical.Context.SecondaryPlayerAlias.HasValue)
                    {
                        // Disabling restores the saved secondary key as the selected one and
                        // clears the secondary, so a second disable changes nothing.
                        playerStatisticsViewLogical.Context.SelectedPlayerAlias =
                            playerStatisticsViewLogical.Context.SecondaryPlayerAlias;
                        playerStatisticsViewLogical.Context.SecondaryPlayerAlias = null;
                    }

                    // Each view is rebuilt with its own item and updated context. enableAlias is
                    // passed as loadFromTable, so enabling loads table stats and disabling loads
                    // cached stats.
                    RemoveLogicalChild(playerStatisticsViewLogical);
                    AddStatPageItem(playerStatisticsViewLogical.StatPageItem, statsPlayer, HudData, GetStatisticsViewData(statsPlayer, HudData, enableAlias), playerStatisticsViewLogical.Context);
                }

                RequiresUpdate = true;
            }
        }

        // Этот метод используется для поиска представления таблицы статистики в HudViewLogical
        public StatsTableViewLogical FindStatsTable(StatsTable table)
        {
            // Searches the direct children of each stat page view for a stats table view bound to
            // this table, and returns null when none is found.
            return Children.OfType<StatPageItemViewLogical>().SelectMany(e => e.Children.OfType<FrameworkElementLogical>()).OfType<StatsTableViewLogical>().FirstOrDefault(s =>
                 s.Table == table);
        }

        // Этот метод пересчитывает позиции элементов HUD в соответствии с новым размером стола
        public void OnTableSizeChanged(ScaledArea tableArea)
        {
            // Any exception during repositioning is logged once through the Main session. Children
            // already moved keep their new margins.
            try
            {
                // Для каждого дочернего элемента
                foreach (FrameworkElementLogical child in Children)
                {
                    // A child of none of the listed types keeps this default point and is placed
                    // at the top-left corner.
                    Point point = default(Point);
                    // Для элемента статистики вычисляем позицию по его параметрам
                    if (child is StatPageItemViewLogical statPageItemViewLogical)
                    {
                        // Stat items, the menu and auto-HUD views are placed again from the
                        // position params they stored when created.
                        point = HudPositioning.GetPosition(statPageItemViewLogical.HudElementPositionParams, tableArea.InnerSize(), tableArea.MarginX, tableArea.MarginY, (string)null);
                    }
                    // Для меню HUD вычисляем позицию по его параметрам
                    else if (child is HudMenuPresenter menuPresenter)
                    {
                        point = HudPositioning.GetPosition(menuPresenter.PositionParams, tableArea.InnerSize(),
                            tableArea.MarginX, tableArea.MarginY, null);
                    }
                    // Для элемента автохуда вычисляем позицию по его параметрам
                    else if (child is AutoHudViewLogical autoHudViewLogical)
                    {
                        point = HudPositioning.GetPosition(autoHudViewLogical.HudElementPositionParams, tableArea.InnerSize(),
                            tableArea.MarginX, tableArea.MarginY, null);
                    }
                    // Элемент, обрабатывающий изменение размера сам, уведомляем и переносим его отступ в "RootView"
                    else if (child is IHaveTableSizeChangedHandler haveTableSizeChangedHandler)
                    {
                        // A child that handles resizing computes its own margin. Only that margin
                        // is copied to its root view.
                        haveTableSizeChangedHandler.OnTableSizeChanged(tableArea);
                        child.RootView.Margin = child.Margin;
                        continue;
                    }

                    // Устанавливаем позицию элемента в объекте "RootView" и "Margin"
                    child.Margin = new Thickness(point.X, point.Y, 0.0, 0.0);
                    // The logical margin and the root view's margin are both set, so the rendered
                    // element moves together with the logical one.
                    child.RootView.Margin = child.Margin;
                }
            }
            catch (Exception exception)
            {
                LogSessions.Main.LogExceptionUnique("in HudViewLogical.OnTableSizeChanged", exception);
            }
        }

        // Метод, который возвращает корневой элемент FrameworkElement, который используется для рендеринга HUD
        public override FrameworkElement GetRootView()
        {
            // Pixel snapping is turned on for the HUD root view on each call.
            FrameworkElement rootView = base.GetRootView();
            rootView.SnapsToDevicePixels = true;
            return rootView;
        }

        /// <summary>
        /// The resolution service is fetched for this window, using a policy that sets the client
        /// area size by the parent.
        /// </summary>
        private TableResolutionViewLogical CreateResolutionView(nint windowHandle, bool isInteractive)
        {
            return new TableResolutionViewLogical(Common.Workflow.Get<WindowResolutionServiceProvider>().GetWindowResolutionService(windowHandle, isInteractive, new SetClientAreaSizeByParent()));
        }

        /// <summary>
        /// Returns the context of the first stat item shown for this player, or null when the
        /// player shows no item.
        /// </summary>
        private ViewState GetRememberedContext(NicknameRoom nicknameRoom)
        {
            return Children.OfType<StatPageItemViewLogical>().FirstOrDefault(e => e.Player.Equals(nicknameRoom))?.Context;
        }

        private void LogElementChildCount()
        {
            // The summary is built only when the session is on. Views are grouped by their alias
            // key's title, and each is logged with its item id, margin and content.
            if (SmartInspector.IsOn())
            {
                var dictionary = new Dictionary<string, List<StatPageItemViewLogical>>();
                foreach (var stat in Children.OfType<StatPageItemViewLogical>())
                {
                    dictionary.AddOrAddToList(stat.PlayerAliasKey.TitleUncachedOrThrow, stat);
                }

                InspectorViewerContext inspectorViewerContext = new InspectorViewerContext();
                foreach (var pair in dictionary)
                {
                    inspectorViewerContext.StartGroup(pair.Key);
                    foreach (var stat in pair.Value)
                    {
                        inspectorViewerContext.AppendKeyValue(stat.StatPageItem.IdInPage.ToString(),
                            $"Position = {stat.Margin}, Content = {stat.StatPageItem.Content}");
                    }
                }

                SmartInspector.LogCustomContext("Visible StatPageItems", LogEntryType.Text, inspectorViewerContext);

                // Each table player's stats tables are then dumped; nothing is logged when Table
                // is null.
                HudData.Table?.Players.ForEach(LogTvChildCount);
            }
        }

        /// <summary>
        /// Dumps the layout string of every stats-table item whose alias key contains this
        /// nickname, with each item's id as a separator.
        /// </summary>
        private void LogTvChildCount(PlayerState player)
        {
            using (var dataViewerContext = new DataViewerContext())
            {
                foreach (var uiElement in Children.OfType<StatPageItemViewLogical>().Where(e => e.PlayerAliasKey.ContainsPlayerUncached(player.Nickname) && e.StatPageItem.Content is StatsTable))
                {
                    dataViewerContext.AppendLine("*****" + uiElement.StatPageItem.IdInPage.ToString() + "*******");
                    dataViewerContext.AppendText(uiElement.FirstChild.Cast<StatsTableViewLogical>().ToLayoutString());
                    dataViewerContext.AppendLine(" ");
                    dataViewerContext.AppendLine(" ");
                }
                // The collected text is logged under the player's nickname within this table's
                // session.
                SmartInspector.LogCustomContext($"VisibleStatsTables[{player.Nickname}]", LogEntryType.Text, dataViewerContext);
            }
        }
    }
}
