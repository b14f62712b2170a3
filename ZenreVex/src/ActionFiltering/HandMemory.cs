using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using ZenreVex.Poker;
using JalriVo;

namespace ActionFiltering
{
    /// <summary>
    /// The players of a live hand in acting order and what each has done on the current street; it
    /// tells whose turn it is and moves the hand on to the next street.
    /// </summary>
    public class HandMemory
    {
        private List<HandPlayer> _players = new List<HandPlayer>();
        public int? ActiveSeat;
        public double? BigBlind;
        public int? ButtonSeat;
        public double Pot;
        private int? _lastActedSeat;

        public static HandMemory InitFromHandFrameFastLoad(HandFrame handFrame)
        {
            var memory = new HandMemory();
            memory.Refresh(handFrame);
            return memory;
        }

        /// <summary>
        /// Takes the frame's players in preflop acting order: after the last forced blind, round
        /// the table by seat. Each starts with his posted blind in and the rest (less any ante) behind.
        /// </summary>
        public void Refresh(HandFrame handFrame)
        {
            var known = _players.ToDictionary(p => p.GetSeatNmb());
            var frames = handFrame.GetPlayers().OrderBy(p => p.Info.GetSeatNmb()).ToList();
            var players = frames.Select(f => known.TryGetValue(f.Info.GetSeatNmb(), out var p) ? p : CreatePlayer(f.Info)).ToList();
            var lastForced = players.LastOrDefault(p => p.LiveSeat.IsStraddle()) ?? players.LastOrDefault(p => p.LiveSeat.IsBigBlind());
            int start = lastForced == null ? 0 : players.IndexOf(lastForced) + 1;
            _players = players.Skip(start).Concat(players.Take(start)).ToList();
            UpdateCallAmounts();
        }

        private void UpdateCallAmounts()
        {
            double max = MaxStreetAmount;
            foreach (var player in _players)
                player.NeedCallAmount = System.Math.Max(0, System.Math.Min(max - player.StreetAmount, player.Stack));
        }

        private static HandPlayer CreatePlayer(PlayerInfo info)
        {
            double posted = info.StraddleAmount > 0 ? info.StraddleAmount : info.BigBlindAmount > 0 ? info.BigBlindAmount : info.SmallBlindAmount;
            return new HandPlayer(info) { StreetAmount = posted, Stack = info.Stack - posted };
        }

        public void ObtainMemory(int? activeSeat, double? bigBlind, int? buttonSeat, double pot)
        {
            ActiveSeat = activeSeat;
            BigBlind = bigBlind;
            ButtonSeat = buttonSeat;
            Pot = pot;
        }

        public List<HandPlayer> GetPlayers() => _players;
        public List<HandPlayer> Players => _players;
        public HandPlayer FindPlayerBySeatNmb(int seatNmb) => GetPlayerBySeatNmb(seatNmb);
        public bool HasFolded(int seatNmb) => GetPlayerBySeatNmb(seatNmb)?.IsFolded == true;

        /// <summary>
        /// The player whose action the hand waits for; null when the street is closed.
        /// </summary>
        public HandPlayer FindSeatWithStateFalse() => GetNextPlayer();

        /// <summary>
        /// How many players are still in the hand.
        /// </summary>
        public int PlayersCount() => A();

        /// <summary>
        /// A copy with copies of the players.
        /// </summary>
        public HandMemory Clone()
        {
            var clone = (HandMemory)MemberwiseClone();
            clone._players = _players.Select(p => p.Clone()).ToList();
            return clone;
        }
        public void a(HandPlayer player) => _players.Add(player);
        public HandPlayer GetPlayerBySeatNmb(int seatNmb) => _players.FirstOrDefault(p => p.GetSeatNmb() == seatNmb);
        public HandPlayer A(int seatNmb) => GetPlayerBySeatNmb(seatNmb);
        public HandPlayer a(int seatNmb) => GetPlayerBySeatNmb(seatNmb);
        public List<HandPlayer> hmn => _players;

        /// <summary>
        /// The player whose stack lies within tolerance of the given one, the one at the given seat
        /// first; null when no stack is that close.
        /// </summary>
        public HandPlayer A(double stack, int seatNmb, double tolerance) => _players.Where(p => System.Math.Abs(p.Stack - stack) <= tolerance).OrderBy(p => p.GetSeatNmb() == seatNmb ? 0 : 1).FirstOrDefault();

        /// <summary>
        /// Puts the players in acting order for the street: preflop (or a street not known yet)
        /// after the last forced blind, later streets after the button.
        /// </summary>
        public void A(Streets street)
        {
            if (street != Streets.None && street != Streets.Preflop)
            {
                NextStreet();
                return;
            }
            var bySeat = _players.OrderBy(p => p.GetSeatNmb()).ToList();
            var lastForced = bySeat.LastOrDefault(p => p.LiveSeat.IsStraddle()) ?? bySeat.LastOrDefault(p => p.LiveSeat.IsBigBlind());
            int start = lastForced == null ? 0 : bySeat.IndexOf(lastForced) + 1;
            _players = bySeat.Skip(start).Concat(bySeat.Take(start)).ToList();
            UpdateCallAmounts();
        }
        public IEnumerable<HandPlayer> GetPlayersWith(PlayerInfo info) => _players.Where(p => p.LiveSeat.A(info));

        /// <summary>
        /// How many players have not folded.
        /// </summary>
        public int A() => _players.Count(p => p.IsInHand());

        public double MaxStreetAmount => _players.Count == 0 ? 0 : _players.Max(p => p.StreetAmount);

        /// <summary>
        /// The first player in acting order after the one who acted last who is still in the hand,
        /// has chips behind and either has not acted since the street was last opened or has not
        /// matched the highest amount; null when the street is closed.
        /// </summary>
        public HandPlayer GetNextPlayer()
        {
            if (A() < 2)
                return null;
            double max = MaxStreetAmount;
            var canAct = _players.Where(p => p.IsInHand() && !p.IsAllIn).ToList();
            // A single player with chips who already matches everything has nobody left to act against.
            if (canAct.Count == 1 && canAct[0].HasActed && canAct[0].StreetAmount >= max - 1e-6)
                return null;
            int start = _players.FindIndex(p => p.GetSeatNmb() == _lastActedSeat) + 1;
            return _players.Skip(start).Concat(_players.Take(start)).Where(canAct.Contains).FirstOrDefault(p => !p.HasActed || p.StreetAmount < max - 1e-6);
        }

        /// <summary>
        /// The players before the given one, nearest first, going round and ending with the player
        /// himself.
        /// </summary>
        public IEnumerable<HandPlayer> b(PlayerInfo info)
        {
            int index = _players.FindIndex(p => p.LiveSeat.A(info));
            for (int i = 1; i <= _players.Count; i++)
                yield return _players[((index - i) % _players.Count + _players.Count) % _players.Count];
        }

        /// <summary>
        /// Applies a resolved action: chips move from the stack into the street, the action is
        /// remembered and the turn passes on from the player.
        /// </summary>
        public void Apply(ActionLive action)
        {
            var player = GetPlayerBySeatNmb(action.SeatNmb);
            var type = action.Type.Value.ToActionTypes();
            double total = type == ActionTypes.Raise ? action.Amount ?? 0 : player.StreetAmount + (action.Amount ?? 0);
            // More chips than anyone had in reopen the street: the others still in with chips behind
            // have to act again.
            if (total > MaxStreetAmount + 1e-6) _players.Where(p => p.IsInHand() && !p.IsAllIn).ToList().ForEach(p => p.HasActed = false);
            player.Stack -= total - player.StreetAmount;
            player.StreetAmount = total;
            player.ActionType = type;
            player.ResultActionType = type;
            player.HasActed = true;
            player.IsFolded |= type == ActionTypes.Fold;
            _lastActedSeat = player.GetSeatNmb();
            UpdateCallAmounts();
        }

        /// <summary>
        /// Starts a new street: nothing is in yet and the first player after the button acts first.
        /// </summary>
        public void NextStreet()
        {
            foreach (var player in _players)
            {
                player.StreetAmount = 0;
                player.HasActed = false;
                player.ActionType = null;
                player.ResultActionType = null;
            }
            _lastActedSeat = null;
            var bySeat = _players.OrderBy(p => p.GetSeatNmb()).ToList();
            int start = ButtonSeat.HasValue ? bySeat.FindIndex(p => p.GetSeatNmb() > ButtonSeat.Value) : 0;
            if (start < 0) start = 0;
            _players = bySeat.Skip(start).Concat(bySeat.Take(start)).ToList();
            UpdateCallAmounts();
        }
    }
}
