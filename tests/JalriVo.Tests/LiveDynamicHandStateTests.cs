using System.Linq;
using dalbeRel;
using Xunit;
using static JalriVo.Tests.LiveHandFixture;

namespace JalriVo.Tests
{
    public class LiveDynamicHandStateTests
    {
        [Fact]
        public void NextToAct_FollowsTheBettingOrderAndSkipsFoldedSeats()
        {
            var state = new LiveDynamicHandState(Start());
            state.HandleStreetChanged(Streets.Preflop);

            // Preflop the first to act sits after the big blind (seat 3).
            Assert.False(state.HasAnyAction);
            Assert.Equal(new[] { "Dee", "Ann", "Bob", "Cid" }, state.NextPlayersToAct());

            state.HandlePlayersActionChanged("Dee", ActionType.Fold, 0, 4);
            state.HandlePlayersActionChanged("Ann", ActionType.Raise, 3, 1);

            Assert.True(state.HasAnyAction);
            Assert.True(state.IsPlayerFolded("Dee"));
            Assert.Equal("Bob", state.NextPlayersToAct().First());

            // Postflop the order starts after the dealer (seat 1), and Dee stays out.
            state.HandleStreetChanged(Streets.Flop);

            Assert.Null(state.LastActedSeatNmbOnStreet);
            Assert.Equal(new[] { "Bob", "Cid", "Ann" }, state.NextPlayersToAct());
            Assert.Null(state.SeatStates["Ann"].LastActionOnStreet);
        }

        [Fact]
        public void WithStraddle_PreflopOrderStartsAfterTheStraddler()
        {
            var start = Start();
            start.Straddle = 2;
            start.Seats.Single(x => x.SeatNmb == 4).PostedStraddle = true;
            var state = new LiveDynamicHandState(start);
            state.HandleStreetChanged(Streets.Preflop);

            Assert.Equal(new[] { "Ann", "Bob", "Cid", "Dee" }, state.NextPlayersToAct());
        }

        [Fact]
        public void ActionOfUnknownPlayer_IsRejected()
        {
            var state = new LiveDynamicHandState(Start());

            Assert.Throws<System.InvalidOperationException>(() => state.HandlePlayersActionChanged("Eve", ActionType.Call, 1, 5));
        }
    }
}
