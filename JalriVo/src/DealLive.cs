/*
 * Records the dealing of a street together with the board as it stands after that deal. Verify
 * requires no board on preflop and, on later streets, a board whose street matches.
 */
namespace JalriVo
{
    using dalbeRel;
    using System;
    using System.Collections.Generic;

    public class DealLive : IVerifiableLiveAction
    {
        public Streets Street;
        public Board Board;

        /// <summary>
        /// These accessors read through Board, which Verify requires to be null on preflop, so they
        /// only work for a postflop deal.
        /// </summary>
        public Board FlopBoard => this.Board.GetBoardOnStreet(Streets.Flop);

        public Board TurnBoard => this.Board.GetBoardOnStreet(Streets.Turn);

        public List<Card> StreetCards => this.Board.GetCardsDealOnStreet(this.Street);

        public long GameNumber { get; }

        public void Verify()
        {
            if (this.Street == Streets.Preflop && this.Board != null)
            {
                throw new InvalidOperationException("Board on preflop should be null");
            }

            // Board?.Street gives null for a missing board, which never equals a postflop street,
            // so a flop deal without a board throws.
            if (this.Street != Streets.Preflop && this.Street != this.Board?.Street)
            {
                throw new InvalidOperationException($"Invalid board \"{this.Board}\"");
            }
        }

        public override string ToString()
        {
            return $"{this.Street}: {Board}";
        }

        public ILiveAction Clone()
        {
            return new DealLive
            {
                Street = this.Street,
                Board = this.Board
            };
        }
    }
}
