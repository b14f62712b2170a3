using System.IO;
using System.Linq;
using dalbeRel;
using HandModels;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace ZenreVex.Tests
{
    /// <summary>
    /// The replayer's states of a parsed hand (ReplayHandStatesHelper.GetStates): stacks, bets and
    /// pot after each action and on each street, and the equity shown when both hands are known.
    /// </summary>
    public class ReplayerTests
    {
        private static HandRecord Hand(string folder, string name) => HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", folder, name)));

        private static ReplayerSeatState Seat(ReplayerHandState state, string nickname) => state.GetSeatState(nickname);

        [Fact]
        public void StatesFollowTheHandStreetByStreetWithPotAndStacks()
        {
            var hand = Hand("Parsing", "PokerStarsCash.txt");

            var states = ReplayHandStatesHelper.GetStates(hand, "Alice");

            // Deal, three preflop actions, the flop, three flop actions and the end.
            Assert.Equal(9, states.Count);
            Assert.Equal(Enumerable.Range(0, 9), states.Select(s => s.StateIndex));

            var first = states[0];
            Assert.True(first.IsFirstState);
            Assert.Equal(0.15, first.InitialPot, 5);
            Assert.Equal(0.05, Seat(first, "Bob").BetAmount, 5);
            Assert.Equal(9.90, Seat(first, "Carol").Stacksize, 5);
            Assert.True(Seat(first, "Alice").IsActive);
            Assert.True(Seat(first, "Alice").IsCardsVisible);

            var raise = states[1];
            Assert.Equal(9.70, Seat(raise, "Alice").Stacksize, 5);
            Assert.Equal(0.30, Seat(raise, "Alice").BetAmount, 5);
            Assert.Equal(0.45, raise.Pot, 5);
            Assert.True(Seat(raise, "Bob").IsActive);

            var call = states[3];
            Assert.True(Seat(call, "Bob").IsFolded);
            Assert.Equal(9.70, Seat(call, "Carol").Stacksize, 5);
            Assert.Equal(0.30, Seat(call, "Carol").BetAmount, 5);
            Assert.Equal(0.65, call.Pot, 5);

            var flop = states[4];
            Assert.True(flop.IsBoardDealingState);
            Assert.Equal(Streets.Flop, flop.Street);
            Assert.Equal("Kd7c2s", string.Concat(flop.BoardCards.Select(c => c.Abbreviation)));
            Assert.Equal(0.65, flop.Pot, 5);
            // The pot label in big blinds.
            Assert.Equal((1.5, 6.5), (System.Math.Round(first.InitialPotInBB, 5), System.Math.Round(flop.InitialPotInBB, 5)));
            Assert.All(flop.Seats, s => Assert.Equal(0, s.BetAmount, 5));
            Assert.True(Seat(flop, "Carol").IsActive);

            var bet = states[6];
            Assert.Equal(9.30, Seat(bet, "Alice").Stacksize, 5);
            Assert.Equal(1.05, bet.Pot, 5);
            Assert.True(Seat(states[7], "Carol").IsFolded);

            // The uncalled bet goes back to Alice, who takes the pot.
            var last = states[8];
            Assert.True(last.IsFinalState);
            Assert.Equal(0.65, last.InitialPot, 5);
            Assert.Equal(9.70, Seat(last, "Alice").Stacksize, 5);
            Assert.True(Seat(last, "Alice").IsChipsReturnedAtEnd);
            Assert.Equal(0.65, Seat(last, "Alice").AmountInWonPot, 5);
        }

        [Fact]
        public void RaiseOfTheSmallBlindCountsTheBlindAlreadyIn()
        {
            var states = ReplayHandStatesHelper.GetStates(Hand("Replayer", "PokerStarsSmallBlindRaise.txt"), "Alice");

            var raise = states.Single(s => s.LastActionInHand?.Type == ActionTypes.Raise);
            Assert.Equal(0.30, Seat(raise, "Bob").BetAmount, 5);
            Assert.Equal(9.70, Seat(raise, "Bob").Stacksize, 5);
            Assert.Equal(0.40, raise.Pot, 5);
            // The uncalled 0.20 goes back to Bob.
            Assert.Equal(9.90, Seat(states.Last(), "Bob").Stacksize, 5);
        }

        [Fact]
        public void AllInShowsEachPlayersEquityOnEveryStreetBeforeTheRiver()
        {
            var hand = Hand("Replayer", "PokerStarsAllIn.txt");
            var showOpponentsCards = ConfigReplayer.I.ShowOpponentsCards;
            ConfigReplayer.I.ShowOpponentsCards = true;
            try
            {
                var states = ReplayHandStatesHelper.GetStates(hand, "Alice");

                var allIn = states.Single(s => s.Street == Streets.Preflop && s.LastActionInHand?.Nickname == "Carol");
                Assert.Equal(20.05, allIn.Pot, 5);
                Assert.Equal(0, Seat(allIn, "Alice").Stacksize, 5);
                Assert.Equal(0, Seat(allIn, "Carol").Stacksize, 5);
                // AA against KK before the flop, then with two cards and one card to come.
                Assert.InRange(Seat(allIn, "Alice").EquityPercents.Value, 80.5, 83.5);
                Assert.Equal(100, Seat(allIn, "Alice").EquityPercents.Value + Seat(allIn, "Carol").EquityPercents.Value, 5);
                Assert.InRange(Seat(states.Single(s => s.Street == Streets.Flop), "Alice").EquityPercents.Value, 90, 92.5);
                Assert.InRange(Seat(states.Single(s => s.Street == Streets.Turn), "Alice").EquityPercents.Value, 94.5, 96.5);
                Assert.Null(Seat(states.First(s => s.Street == Streets.River), "Alice").EquityPercents);
                Assert.Null(Seat(allIn, "Bob").EquityPercents);

                var last = states.Last();
                Assert.True(last.IsFinalState);
                Assert.Equal(20.05, Seat(last, "Alice").AmountInWonPot, 5);
                Assert.True(Seat(last, "Carol").IsCardsVisible);
            }
            finally
            {
                ConfigReplayer.I.ShowOpponentsCards = showOpponentsCards;
            }
        }

        [Fact]
        public void AllInWithPartOfTheBetReturnedKeepsOnlyTheCalledChipsInThePot()
        {
            var hand = Hand("Replayer", "PokerStarsAllInReturned.txt");

            var states = ReplayHandStatesHelper.GetStates(hand, "Alice");

            // Bob's 3 and 10 each from Alice and Carol; Alice's uncalled 10 goes back to her.
            Assert.All(states.Where(s => s.Street > Streets.Preflop && !s.IsFinalState), s => Assert.Equal(23, s.Pot, 5));
            Assert.Equal(10, Seat(states.Last(), "Alice").Stacksize, 5);
            Assert.Equal(23, Seat(states.Last(), "Alice").AmountInWonPot, 5);
            // The hand details show the same pot on the flop.
            Assert.Equal(23, ZenreVex.DataView.HandPlotInfo.FromHand(hand, null).FindStreetInfo(Streets.Flop).Pot, 5);
        }

        [Fact]
        public void HandDetailsResultListsTheWinnerWithTheLosers()
        {
            var result = ZenreVex.DataView.HandPlotInfo.FromHand(Hand("Parsing", "PokerStarsThreeBet.txt"), null).Showdown;

            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, result.PlayerResults.Select(r => r.Nickname).OrderBy(n => n));
            Assert.True(result.FindPlayerResult("Bob").IsWinner);
        }

        [Fact]
        public void HandListShowsTheHerosVpipAndWinnings()
        {
            var items = ZenreVex.Replayer.Helpers.ReplayerHandListItemHelper.Convert(new[] { Hand("Parsing", "PokerStarsCash.txt"), Hand("Replayer", "PokerStarsSmallBlindRaise.txt") }, "Alice").ToList();

            Assert.True(items[0].HeroDidVpip);
            Assert.Equal(0.35, items[0].HeroAmountWon, 5);
            Assert.False(items[1].HeroDidVpip);
        }
    }
}
