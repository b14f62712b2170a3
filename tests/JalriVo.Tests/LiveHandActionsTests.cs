using System;
using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using JalriVo.LiveActions;
using Xunit;
using static JalriVo.Tests.LiveHandFixture;

namespace JalriVo.Tests
{
    public class LiveHandActionsTests
    {
        [Fact]
        public void HandBuiltFromMessages_Verifies_AndSplitsActionsByStreet()
        {
            var hand = new LiveHandActions().Add(Messages());

            hand.Verify();

            Assert.True(hand.IsStarted);
            Assert.True(hand.IsEnded);
            Assert.Equal(1001, hand.GameNumber);
            Assert.Equal(new[] { 4, 1, 2, 3 }, hand.StreetActions(Streets.Preflop).Select(x => x.SeatNmb).ToArray());
            Assert.Equal(new[] { ActionType.Check, ActionType.Bet, ActionType.Call }, hand.FlopActions.Select(x => x.Type.Value).ToArray());
            Assert.Equal(2, hand.TurnActions.Count());
            Assert.Equal(2, hand.RiverActions.Count());
        }

        [Fact]
        public void ClonedHand_VerifiesAndKeepsTheRaiseDifference()
        {
            var clone = new LiveHandActions().Add(Messages()).Clone();

            clone.Verify();
            Assert.Equal(2, clone.StreetActions(Streets.Preflop).Single(x => x.Type == ActionType.Raise).RaiseAmountDifference);
        }

        [Fact]
        public void TurnActionsWithoutFlopActions_FailVerification()
        {
            var hand = new LiveHandActions().Add(new List<ILiveAction>
            {
                Start(),
                Act(4, ActionType.Call, 1),
                Deal(Streets.Turn, "AhKd7c2s"),
                Act(3, ActionType.Check),
            });

            var ex = Assert.Throws<InvalidOperationException>(() => hand.Verify());
            Assert.Contains("Flop actions are empty", ex.Message);
        }

        [Fact]
        public void RiverActionsWithoutTurnActions_FailVerification()
        {
            var hand = new LiveHandActions().Add(new List<ILiveAction>
            {
                Start(),
                Deal(Streets.Flop, "AhKd7c"),
                Act(3, ActionType.Check),
                Deal(Streets.River, "AhKd7c2s9h"),
                Act(3, ActionType.Check),
            });

            var ex = Assert.Throws<InvalidOperationException>(() => hand.Verify());
            Assert.Contains("Turn actions are empty", ex.Message);
        }

        [Fact]
        public void ActionBeforeStart_IsRejected()
        {
            Assert.Throws<InvalidOperationException>(() => new LiveHandActions().Add(new List<ILiveAction> { Act(1, ActionType.Check) }));
        }

        [Fact]
        public void RaiseWithoutRaiseDifference_FailsVerification()
        {
            var hand = new LiveHandActions().Add(new List<ILiveAction> { Start(), Act(1, ActionType.Raise, 3) });

            Assert.Throws<InvalidOperationException>(() => hand.Verify());
        }

        [Fact]
        public void DealWhoseBoardIsNotOnItsStreet_FailsVerification()
        {
            var hand = new LiveHandActions().Add(new List<ILiveAction> { Start(), Deal(Streets.Flop, "AhKd7c2s") });

            Assert.Throws<InvalidOperationException>(() => hand.Verify());
        }

        [Fact]
        public void StartWithBigBlindNotAboveSmallBlind_FailsVerification()
        {
            var start = Start();
            start.BBAmount = start.SBAmount;

            Assert.False(start.VerifyOrCatch());
        }

        [Fact]
        public void StartWithStraddleButNoPoster_FailsVerification()
        {
            var start = Start();
            start.Straddle = 2;

            Assert.False(start.VerifyOrCatch());
        }
    }
}
