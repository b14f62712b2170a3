/*
 * Shows a player's recent hands, with a checkbox that limits the list to hands with known cards.
 * The checkbox starts from the saved config setting. Each check or uncheck writes the setting
 * back, saves it and rebuilds the list through LoadView. LoadView fetches up to MaxHandsCount
 * hands, drops small pots, turns each hand into view properties and places the new hand list in
 * handListHost.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Config;
using ZenreVex.Import;
using ZenreVex.Model;
using HandModels;

namespace ZenreVex.DataView
{
    public partial class LastHandsDialogView : UserControl
    {
        public LastHandsDialogView(PlayerAliasKey player, int maxHandsCount, List<NoteGroup> noteGroups)
        {
            // Set before InitializeComponent and LoadView, because LoadView and ToHandViewProps
            // read these properties.
            Player = player;
            MaxHandsCount = maxHandsCount;
            NoteGroups = noteGroups;

            InitializeComponent();

            showdownsOnlyCheckBox.IsChecked = ConfigNotesIcon.Instance.ToShowOnlyWithShowdown;
            LoadView(ConfigNotesIcon.Instance.ToShowOnlyWithShowdown);
        }

        public PlayerAliasKey Player { get; set; }
        public int MaxHandsCount { get; set; }
        public List<NoteGroup> NoteGroups { get; set; }

        private void OnShowdownsOnlyChecked(object sender, RoutedEventArgs e)
        {
            ConfigNotesIcon.Instance.ToShowOnlyWithShowdown = true;
            ConfigNotesIcon.Instance.Save();
            LoadView(true);
        }

        private void OnShowdownsOnlyUnchecked(object sender, RoutedEventArgs e)
        {
            ConfigNotesIcon.Instance.ToShowOnlyWithShowdown = false;
            ConfigNotesIcon.Instance.Save();
            LoadView(false);
        }

        private void LoadView(bool showdownsOnly)
        {
            ILastHandsProvider lastHandsProvider = Workflow.Get<ILastHandsProvider>();

            // The pot filter runs after the fetch, so fewer than MaxHandsCount hands may appear.
            // For example, a pot of 12 with a big blind of 2 is 6 big blinds: it is kept when the
            // minimum is 5 and dropped when it is 8.
            IEnumerable<HandRecord> hands = showdownsOnly
                ? lastHandsProvider.GetLastHandsKnownCards(Player, MaxHandsCount)
                    .Where(h => h.Pot / h.BigBlindAmount >= ConfigNotesIcon.Instance.MinPotSizeToShowInBB)
                : lastHandsProvider.GetLastHands(Player, MaxHandsCount)
                    .Where(h => h.Pot / h.BigBlindAmount >= ConfigNotesIcon.Instance.MinPotSizeToShowInBB);

            List<HandViewProps> handViews = hands
                .Select(ToHandViewProps)
                .ToList();

            // Replaces the previous list, so toggling the checkbox does not stack lists.
            handListHost.Content = HandList.HandListView
                .Create(handViews)
                .RestrictHeight();
        }

        private HandViewProps ToHandViewProps(HandRecord singleHand)
        {
            // The focused-player provider is passed only for alias keys; a single player gets
            // null.
            return HandViewProps
                .Create(singleHand)
                .Player(Player.SinglePlayer.Nickname)
                .Player(Player.IsAlias ? new PlayerAliasKeyFocusedPlayerProvider(Player) : null)
                .NoteGroups(NoteGroups)
                .Build();
        }
    }
}
