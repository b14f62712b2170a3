using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Keeps, per player, the auto-imported hands not yet looked at: every hand the auto import
    /// stores counts as unchecked for each of its players until the player's hands window marks
    /// them all checked.
    /// </summary>
    public class UncheckedHandsService : IUncheckedHandsService
    {
        private readonly object _lock = new object();

        private readonly Dictionary<NicknameRoom, List<HandModels.HandRecord>> _unchecked = new Dictionary<NicknameRoom, List<HandModels.HandRecord>>();

        public event Action<UncheckedHandsCountChangedEventArgs> UncheckedHandsCountChanged;

        public UncheckedHandsService()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        public void OnHandAutoImported(HandModels.HandRecord hand)
        {
            var players = hand.Players.Select(p => p.ToNicknameRoom(hand.Room)).ToList();
            lock (_lock)
            {
                foreach (var player in players)
                {
                    if (!_unchecked.TryGetValue(player, out var hands))
                        _unchecked[player] = hands = new List<HandModels.HandRecord>();
                    hands.Add(hand);
                }
            }

            foreach (var player in players)
                Raise(PlayerAliasKey.FromSinglePlayer(player));
        }

        public int GetUncheckedHandsCount(PlayerAliasKey player)
        {
            return GetUncheckedHands(player).Count();
        }

        public IEnumerable<HandModels.HandRecord> GetUncheckedHands(PlayerAliasKey player)
        {
            lock (_lock)
            {
                // An alias's players can share a hand: each hand is given once.
                return player.PlayersEnumerated
                    .SelectMany(p => _unchecked.TryGetValue(p, out var hands) ? hands : Enumerable.Empty<HandModels.HandRecord>())
                    .Distinct()
                    .ToList();
            }
        }

        public void SetAllHandsChecked(PlayerAliasKey player)
        {
            lock (_lock)
            {
                foreach (var p in player.PlayersEnumerated)
                    _unchecked.Remove(p);
            }

            Raise(player);
        }

        private void Raise(PlayerAliasKey player)
        {
            UncheckedHandsCountChanged?.Invoke(new UncheckedHandsCountChangedEventArgs
            {
                Player = player,
                UncheckedHandsCount = GetUncheckedHandsCount(player)
            });
        }
    }
}
