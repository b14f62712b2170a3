/*
 * Holds the settings, profiles, reports, event aggregators and player selection used to render
 * statistics, and hands out modified copies of itself. Apply clones the state and runs caller
 * actions on the copy, while the fluent Set methods change this instance in place and return it
 * for chaining. Clone is shallow, so profiles, reports and aggregators stay shared between the
 * original and the copy. Popups are read from the HUD and popup profiles, and their note groups
 * are derived once and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Hud.Controls;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;
using Filter = ZenreVex.Model.Filter;
using NoteGroup = ZenreVex.Model.NoteGroup;
using Popup = ZenreVex.Model.Popup;

namespace Placeholders
{
    /// <summary>
    /// Данные необходимые для отрисовки статистических данных.
    /// </summary>
    public class ViewState : ICloneable<ViewState>
    {
        #region //        Fields
        public HudViews.HudViewLogical HandHistory;
        public PlayerAliasKey? SelectedPlayerAlias;
        public PlayerAliasKey? SecondaryPlayerAlias;
        public NicknameRoom? SelectedRoom;
        public App.Hud.Display.HudTheme DisplayMode;
        public bool IsReadOnly;
        public bool ShowAllStats;
        public bool IsPinned;
        public bool ShowHud;
        public bool ShowOverlay;
        private bool _filterLocked;
        private bool _useCustomFilter;
        private bool _statsReady;
        public HudProfile HudProfile;
        public PopupProfile PopupProfile;
        public bool ShowTabs;
        public bool ShowTabsSecondary;
        public bool HasHeader;
        public bool HasHeaderSecondary;
        public bool ShowStats;
        public bool ShowStatsSecondary;
        public bool UseCompactLayout;
        public bool UseCompactLayoutSecondary;
        public AutoHudContext AutoHudContext;
        /// <summary>
        /// Read-only second name for AutoHudContext that returns the same reference.
        /// </summary>
        public AutoHudContext AutoHud => AutoHudContext;
        public RangeReport RangeReport;
        public bool IsHero;
        public bool isHero;
        public bool ShowPopup;
        public PlayerStatisticsData PlayerStatistics;
        public ISwitchProfileDialogObserver SwitchProfileObserver;
        public bool IsDirty;
        public NicknameRoom CurrentRoom;
        public byte ColumnCount;
        public bool IsLoaded;
        public bool IsLoadedSecondary;
        public bool IsSelected;
        private bool _selectedState;
        public FiltersDataChangedEventAggregator FiltersChanged;
        public DisplayDataChangedEventAggregator DisplayChanged;
        public PlayerBadgeActivatedEventAggregator PlayerBadgeActivated;
        public PlayerBadgeDeactivatedEventAggregator PlayerBadgeDeactivated;
        public ExpressionStatChangedEventAggregator ExpressionStatChanged;
        public PlayerStacksizeDataChangedEventAggregator StacksizeChanged;
        public HotKeyComboEventAggregator HotKeyCombo;
        public WindowResolutionService WindowResolution;
        public ZenreVex.Parsing.PlayerState ProfileStore;
        /// <summary>
        /// Cache filled on the first GetNoteGroups call; null means not yet computed.
        /// </summary>
        private List<NoteGroup> _noteGroups;
        #endregion

        #region //        Properties
        public bool GetFilterLocked() => _filterLocked;

        public void SetFilterLocked(bool value) => _filterLocked = value;

        public bool GetUseCustomFilter() => _useCustomFilter;

        public void SetUseCustomFilter(bool value) => _useCustomFilter = value;

        public bool GetStatsReady() => _statsReady;

        public void SetStatsReady(bool value) => _statsReady = value;

        public Filter GetCustomFilter()
        {
            // The flag is tested first, so RangeReport is only read when the custom filter is
            // switched on. The result is null unless the flag is set and the report is a
            // custom-filter report.
            if (!GetUseCustomFilter() || !RangeReport.IsCustomFilterReport)
            {
                return null;
            }

            return RangeReport.CustomFilter;
        }

        public bool GetSelectedState() => _selectedState;

        public void SetSelectedState(bool value) => _selectedState = value;

        public List<NoteGroup> GetNoteGroups()
        {
            // Computed once per instance. Later changes to HudProfile or PopupProfile do not
            // refresh the cached list.
            if (_noteGroups == null)
            {
                _noteGroups = CollectNoteGroups().ToList();
            }

            return _noteGroups;
        }
        #endregion

        public IEnumerable<Popup> GetPopups()
        {
            // Yields zero to two popups, with the HUD profile's popup first. Null profiles and
            // null popups are skipped, so a null HudProfile plus a PopupProfile that has a popup
            // gives one item.
            return new List<IHasPopup> { HudProfile, PopupProfile }.Where(f => f != null).Select(f => f.Popup).Where(f => f != null);
        }

        private IEnumerable<NoteGroup> CollectNoteGroups()
        {
            // Flattens each popup's distinct note containers and maps them to their groups.
            // Nothing here removes duplicates across the two popups, so one group reached from
            // both can appear twice.
            return GetPopups().SelectMany(f => f.GetAllNotesContainersDistinct()).Select(f => f.NoteGroup);
        }

        public ViewState Apply(params Action<ViewState>[] actions)
        {
            // Actions run in order on the copy and never on this instance. With no actions the
            // result is a plain clone. Reference fields stay shared, so an action that mutates a
            // shared profile is seen by both states.
            var clone = Clone();
            foreach (var action in actions)
            {
                action(clone);
            }

            return clone;
        }

        public ViewState Clone()
        {
            // Fields missing from this initializer keep their defaults in the copy, including the
            // note-group cache, which the copy rebuilds on its first GetNoteGroups call.
            var clone = new ViewState
            {
                HandHistory = HandHistory,
                DisplayMode = DisplayMode,
                IsReadOnly = IsReadOnly,
                ShowAllStats = ShowAllStats,
                ShowHud = ShowHud,
                HudProfile = HudProfile,
                PopupProfile = PopupProfile,
                ShowTabs = ShowTabs,
                ShowTabsSecondary = ShowTabsSecondary,
                HasHeader = HasHeader,
                HasHeaderSecondary = HasHeaderSecondary,
                ShowStats = ShowStats,
                ShowStatsSecondary = ShowStatsSecondary,
                UseCompactLayout = UseCompactLayout,
                UseCompactLayoutSecondary = UseCompactLayoutSecondary,
                FiltersChanged = FiltersChanged,
                DisplayChanged = DisplayChanged,
                HotKeyCombo = HotKeyCombo,
                PlayerBadgeActivated = PlayerBadgeActivated,
                PlayerBadgeDeactivated = PlayerBadgeDeactivated,
                ExpressionStatChanged = ExpressionStatChanged,
                StacksizeChanged = StacksizeChanged,
                ProfileStore = ProfileStore,
                IsLoaded = IsLoaded,
                IsLoadedSecondary = IsLoadedSecondary,
                IsDirty = IsDirty,
                CurrentRoom = CurrentRoom,
                ColumnCount = ColumnCount,
                SwitchProfileObserver = SwitchProfileObserver,
                ShowPopup = ShowPopup,
                SelectedPlayerAlias = SelectedPlayerAlias,
                SelectedRoom = SelectedRoom,
                IsHero = IsHero,
                isHero = isHero,
                RangeReport = RangeReport,
                IsPinned = IsPinned,
                IsSelected = IsSelected,
                WindowResolution = WindowResolution
            };
            // Three private flags are carried over through their setters after the initializer has
            // run.
            clone.SetUseCustomFilter(GetUseCustomFilter());
            clone.SetFilterLocked(GetFilterLocked());
            clone.SetSelectedState(GetSelectedState());
            return clone;
        }

        public bool IsValidName(string name)
        {
            return AccessGuard.A(name);
        }

        public ViewState SetShowPopup(bool value = true)
        {
            // Changes this instance, unlike Apply, and returns it so calls can be chained. The
            // parameter defaults to true.
            ShowPopup = value;
            return this;
        }

        public ViewState SetPlayerAlias(PlayerAliasKey? alias)
        {
            SelectedPlayerAlias = alias;
            // isHero is true only when an alias is given, it stands for a single player rather
            // than an alias, and the hero-name config matches that player's nickname and room. A
            // null alias gives false. IsHero is left unchanged.
            isHero = alias.HasValue && !alias.Value.IsAlias
                && ConfigHeronames.I.IsHero(alias.Value.SinglePlayer.Nickname, alias.Value.SinglePlayer.Room);
            return this;
        }

        public ViewState SetNicknameRoom(NicknameRoom room)
        {
            SelectedRoom = room;
            return this;
        }

        public ViewState SetShowStats(bool value = true)
        {
            // Mutates in place and returns this for chaining. The value defaults to true.
            ShowStats = value;
            return this;
        }
    }
}
