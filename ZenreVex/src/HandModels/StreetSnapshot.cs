/*
 * Holds one betting street of a parsed hand: its board cards, the actions taken on it, and
 * per-action values such as pot, stack and amount. Create builds a snapshot from StreetParsedData
 * and converts each parsed action with ActionInHand.FromParsedData. The lookup methods then search
 * Actions by nickname, keeping the order in which the actions are stored.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using dalbeRel;

namespace HandModels
{
    public class StreetSnapshot
    {
        public Streets Street;
        /// <summary>
        /// Create replaces this list with the board's cards for this street, and it becomes null
        /// when the parsed data has no Board.
        /// </summary>
        public List<Card> BoardCards = new List<Card>();
        public Board Board;
        public Card BoardStreetCard;
        public List<ActionInHand> Actions = new List<ActionInHand>();
        private ActionTypes actionType;
        private bool isAllIn;
        private bool isHero;
        private int seatNumber;
        private int position;
        private double pot;
        private double stack;
        private double amount;

        public ActionTypes ActionType
        {
            get { return actionType; }
            set { actionType = value; }
        }

        public bool IsAllIn
        {
            get { return isAllIn; }
            set { isAllIn = value; }
        }

        public bool IsHero
        {
            get { return isHero; }
            set { isHero = value; }
        }

        public int SeatNumber
        {
            get { return seatNumber; }
            set { seatNumber = value; }
        }

        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        public double Pot
        {
            get { return pot; }
            set { pot = value; }
        }

        public double Stack
        {
            get { return stack; }
            set { stack = value; }
        }

        public double Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public bool HasAmount
        {
            // False whenever Amount.IsAlmostZero(1E-05) holds, so a near-zero double counts as no
            // amount.
            get { return !Amount.IsAlmostZero(1E-05); }
        }

        public ActionInHand LastAction
        {
            // Null when no actions are stored.
            get { return Actions.LastOrDefault(); }
        }

        /// <summary>
        /// Sets only the street, board and action fields, so ActionType, Pot, Stack and the other
        /// scalar properties keep their defaults.
        /// </summary>
        public static StreetSnapshot Create(StreetParsedData parsedData)
        {
            return new StreetSnapshot
            {
                Street = parsedData.Street,
                BoardCards = parsedData.Board?.GetCardsDealOnStreet(parsedData.Street),
                BoardStreetCard = parsedData.BoardStreetCard,
                Board = parsedData.Board,
                Actions = parsedData.Actions.Select(ActionInHand.FromParsedData).ToList()
            };
        }

        public IEnumerable<string> DistinctNicknames()
        {
            // Yields each nickname once, in the order of that player's first action.
            return Actions.Select(h => h.Nickname).Distinct();
        }

        public ActionInHand FindByNickname(string nickname)
        {
            return Actions.FirstOrDefault(h => h.Nickname == nickname);
        }

        /// <summary>
        /// index is zero-based among that player's actions, and ElementAt throws when the player
        /// has fewer actions than that.
        /// </summary>
        public ActionInHand GetNthByNickname(string nickname, int index)
        {
            return Actions.Where(h => h.Nickname == nickname).ElementAt(index);
        }
    }
}
