using System;
using System.Collections.Generic;
using System.Linq;
using HandModels;
using Xunit;

namespace ZenreVex.Tests
{
    /// <summary>
    /// PokerMaster live path: server state packets of one hand become the finished hand.
    /// </summary>
    public class PokerMasterTests
    {
        [Fact]
        public void PokerMasterStatePacketsOfAHandBecomeTheFinishedHand()
        {
            global::Common.Workflow.RegisterInstance(new CalsaLiaTrafficBridge.PmHeroUuidFromTrafficProvider(new CalsaLiaTrafficBridge.PmHeroUuidsCache(null)));
            var cache = new App.Choices.HandFrameCache();
            var table = new IntPtr(4711);

            // Dave raises to 6, Hero on the button calls, Bob (small blind) calls, Carol (big blind) folds.
            // Flop: Bob bets 4, Dave raises to 12, Hero, yet to act, raises to 36, Bob and Dave call. Turn: all check (a
            // code without an action, no chips in). River: Bob and Dave check, Hero bets 10, Bob raises to 30, Dave
            // leaves, Hero calls: a player acting again on a street is seen there, on the river too.
            const StageCode Raise = StageCode.Stage5, Left = StageCode.Stage7, Call = StageCode.Stage4, Bet = StageCode.Stage9, Checked = StageCode.Stage2, Fold = StageCode.Stage1, Reraise = StageCode.Stage8;
            var flop = new[] { 0, 14, 29 };
            var turn = new[] { 0, 14, 29, 43 };
            var river = new[] { 0, 14, 29, 43, 34 };
            var updates = new List<App.Choices.HandFrameCache.FrameUpdate>();
            foreach (var state in new[]
                     {
                         PmState(Priority.Rank11, null, Seat(1, "Hero", 200, 0, 0, Format.Layout1, true), Seat(2, "Bob", 199, 1, 0, Format.Layout2), Seat(3, "Carol", 198, 2, 0, Format.Layout3), Seat(4, "Dave", 200, 0, 0, 0)),
                         PmState(Priority.Rank3, null, Seat(1, "Hero", 200, 0, 0, Format.Layout1, true), Seat(2, "Bob", 199, 1, 0, Format.Layout2), Seat(3, "Carol", 198, 2, 0, Format.Layout3), Seat(4, "Dave", 194, 6, Raise, 0)),
                         PmState(Priority.Rank3, null, Seat(1, "Hero", 194, 6, Call, Format.Layout1, true), Seat(2, "Bob", 199, 1, 0, Format.Layout2), Seat(3, "Carol", 198, 2, 0, Format.Layout3), Seat(4, "Dave", 194, 6, Raise, 0)),
                         PmState(Priority.Rank3, null, Seat(1, "Hero", 194, 6, Call, Format.Layout1, true), Seat(2, "Bob", 194, 6, Call, Format.Layout2), Seat(3, "Carol", 198, 2, 0, Format.Layout3), Seat(4, "Dave", 194, 6, Raise, 0)),
                         PmState(Priority.Rank3, null, Seat(1, "Hero", 194, 6, Call, Format.Layout1, true), Seat(2, "Bob", 194, 6, Call, Format.Layout2), Seat(3, "Carol", 198, 2, Fold, Format.Layout3), Seat(4, "Dave", 194, 6, Raise, 0)),
                         PmState(Priority.Rank4, flop, Seat(1, "Hero", 194, 0, 0, Format.Layout1, true), Seat(2, "Bob", 194, 0, 0, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 194, 0, 0, 0)),
                         PmState(Priority.Rank4, flop, Seat(1, "Hero", 194, 0, 0, Format.Layout1, true), Seat(2, "Bob", 190, 4, Bet, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 194, 0, 0, 0)),
                         PmState(Priority.Rank4, flop, Seat(1, "Hero", 194, 0, 0, Format.Layout1, true), Seat(2, "Bob", 190, 4, Bet, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 182, 12, Reraise, 0)),
                         PmState(Priority.Rank4, flop, Seat(1, "Hero", 158, 36, Reraise, Format.Layout1, true), Seat(2, "Bob", 190, 4, Bet, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 182, 12, Reraise, 0)),
                         PmState(Priority.Rank4, flop, Seat(1, "Hero", 158, 36, Reraise, Format.Layout1, true), Seat(2, "Bob", 158, 36, Call, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 182, 12, Reraise, 0)),
                         PmState(Priority.Rank4, flop, Seat(1, "Hero", 158, 36, Reraise, Format.Layout1, true), Seat(2, "Bob", 158, 36, Call, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 36, Call, 0)),
                         PmState(Priority.Rank5, turn, Seat(1, "Hero", 158, 0, 0, Format.Layout1, true), Seat(2, "Bob", 158, 0, 0, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, 0, 0)),
                         PmState(Priority.Rank5, turn, Seat(1, "Hero", 158, 0, 0, Format.Layout1, true), Seat(2, "Bob", 158, 0, Checked, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, 0, 0)),
                         PmState(Priority.Rank5, turn, Seat(1, "Hero", 158, 0, 0, Format.Layout1, true), Seat(2, "Bob", 158, 0, Checked, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, Checked, 0)),
                         PmState(Priority.Rank5, turn, Seat(1, "Hero", 158, 0, Checked, Format.Layout1, true), Seat(2, "Bob", 158, 0, Checked, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, Checked, 0)),
                         PmState(Priority.Rank6, river, Seat(1, "Hero", 158, 0, 0, Format.Layout1, true), Seat(2, "Bob", 158, 0, 0, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, 0, 0)),
                         PmState(Priority.Rank6, river, Seat(1, "Hero", 158, 0, 0, Format.Layout1, true), Seat(2, "Bob", 158, 0, Checked, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, 0, 0)),
                         PmState(Priority.Rank6, river, Seat(1, "Hero", 158, 0, 0, Format.Layout1, true), Seat(2, "Bob", 158, 0, Checked, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, Checked, 0)),
                         PmState(Priority.Rank6, river, Seat(1, "Hero", 148, 10, Bet, Format.Layout1, true), Seat(2, "Bob", 158, 0, Checked, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, Checked, 0)),
                         PmState(Priority.Rank6, river, Seat(1, "Hero", 148, 10, Bet, Format.Layout1, true), Seat(2, "Bob", 128, 30, Reraise, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, Checked, 0)),
                         PmState(Priority.Rank6, river, Seat(1, "Hero", 148, 10, Bet, Format.Layout1, true), Seat(2, "Bob", 128, 30, Reraise, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, Left, 0)),
                         PmState(Priority.Rank6, river, Seat(1, "Hero", 128, 30, Call, Format.Layout1, true), Seat(2, "Bob", 128, 30, Reraise, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, Left, 0)),
                         Won(PmState(Priority.Rank8, river, Seat(1, "Hero", 316, 0, 0, Format.Layout1, true), Seat(2, "Bob", 128, 0, 0, Format.Layout2), Seat(3, "Carol", 198, 0, Fold, Format.Layout3), Seat(4, "Dave", 158, 0, Left, 0)), 1, "Hero", 188),
                     })
            {
                // Each packet goes over the wire as protobuf, as the server sends it.
                var packet = global::Common.ProtoHelper.Deserialize<App.Choices.RoomStateChange>(global::Common.ProtoHelper.SerializeToBytes(state));
                updates.AddRange(cache.EnumerateUpdates(packet, table).Where(u => u != null));
            }

            // The last packet closes the hand: the HUD gets it as finished.
            var last = updates.Last();
            Assert.True(last.IsHudChanged);
            var hand = last.Hand;
            Assert.Equal(800000001L, hand.GameNumber);
            Assert.Equal(new[] { "Hero", "Bob", "Carol", "Dave" }, hand.Players.Select(p => p.Nickname));
            var streets = new[]
            {
                new[] { "Dave Raise", "Hero Call", "Bob Call", "Carol Fold" },
                new[] { "Bob Bet", "Dave Raise", "Hero Raise", "Bob Call", "Dave Call" },
                new[] { "Bob Check", "Dave Check", "Hero Check" },
                new[] { "Bob Check", "Dave Check", "Hero Bet", "Bob Raise", "Dave Fold", "Hero Call" },
            };
            Assert.Equal(streets, hand.StreetList.Take(4).Select(s => s.Actions.Select(a => a.Nickname + " " + a.Type).ToArray()));

            // Saved as hand-history text, it is read back by the program's own parser.
            var saver = new SavedHands();
            new HandHistoryExport.HandWriter(new HandHistoryExport.HandHistoryFormatter("PM_"), saver, null, null).A(hand);
            Assert.Equal("PokerMaster", saver.RoomName);
            // Bets: what each player put in, less the bet returned to him.
            Assert.Contains("*Player Hero shows: [Ks Kh]. Bets: 72. Collects: 188. Wins: 116", saver.Text);
            Assert.Contains("Player Dave doesn't show cards. Bets: 42. Collects: 0. Loses: 42", saver.Text);
            Assert.Equal("77", saver.TableName);
            var parsed = HandRecord.ParseOrThrow(saver.Text);
            Assert.Equal(800000001L, parsed.GameNumber);
            Assert.Equal("PM_77", parsed.TableName);
            Assert.Equal(streets, parsed.StreetList.Take(4).Select(s => s.Actions.Select(a => a.Nickname + " " + a.Type).Where(a => !a.EndsWith(" Post")).ToArray()));
            Assert.Equal("Hero", parsed.Players.Single(p => p.AmountWon > 0).Nickname);
        }

        [Fact]
        public void PlayerWhoOnlyGetsHisBetBackIsInTheLiveSummaryAndTheSavedText()
        {
            global::Common.Workflow.RegisterInstance(new CalsaLiaTrafficBridge.PmHeroUuidFromTrafficProvider(new CalsaLiaTrafficBridge.PmHeroUuidsCache(null)));
            var cache = new App.Choices.HandFrameCache();
            // Hero raises to 20, Bob folds and Carol calls all in for 6; the board runs out and Carol
            // takes the 13 of the pot, while the 14 of Hero's raise nobody called go back to him.
            App.Choices.RoomStateChange State(Priority command, int[] board, long hero, long heroIn, StageCode heroStage, long carol, long carolIn, StageCode carolStage) => PmState(command, board,
                Seat(1, "Hero", hero, heroIn, heroStage, Format.Layout1, true), Seat(2, "Bob", 199, 1, command == Priority.Rank11 ? 0 : StageCode.Stage1, Format.Layout2), Seat(3, "Carol", carol, carolIn, carolStage, Format.Layout3));
            App.Choices.HandFrameCache.FrameUpdate last = null;
            foreach (var state in new[]
                     {
                         State(Priority.Rank11, null, 200, 0, 0, 4, 2, 0),
                         State(Priority.Rank3, null, 180, 20, StageCode.Stage5, 4, 2, 0),
                         State(Priority.Rank3, null, 180, 20, StageCode.Stage5, 0, 6, StageCode.Stage4),
                         State(Priority.Rank4, new[] { 0, 14, 29 }, 180, 0, 0, 0, 0, 0),
                         State(Priority.Rank5, new[] { 0, 14, 29, 43 }, 180, 0, 0, 0, 0, 0),
                         State(Priority.Rank6, new[] { 0, 14, 29, 43, 34 }, 180, 0, 0, 0, 0, 0),
                         Won(State(Priority.Rank8, new[] { 0, 14, 29, 43, 34 }, 194, 0, 0, 13, 0, 0), 3, "Carol", 13),
                     })
                last = cache.EnumerateUpdates(global::Common.ProtoHelper.Deserialize<App.Choices.RoomStateChange>(global::Common.ProtoHelper.SerializeToBytes(state)), new IntPtr(4712)).LastOrDefault(u => u != null) ?? last;

            var summary = last.HudState.LiveActions.Actions.OfType<JalriVo.SummaryLive>().Single();
            var hero = summary.GetPlayerInfo(1);
            Assert.Equal(14, hero.ReturnedBet);
            Assert.Equal(-6, hero.AmountWon);
            Assert.Equal(7, summary.FindPlayerInfo(3).AmountWon);

            // Saved as text, the hand gives Hero his 14 back: he bet only the 6 Carol called.
            var saver = new SavedHands();
            new HandHistoryExport.HandWriter(new HandHistoryExport.HandHistoryFormatter("PM_"), saver, null, null).A(last.Hand);
            Assert.Contains("Uncalled bet (14) returned to Hero", saver.Text);
            Assert.Contains("*Player Hero shows: [Ks Kh]. Bets: 6. Collects: 0. Loses: 6", saver.Text);
        }

        private class SavedHands : JalriVo.LiveActions.ILiveHandsSaver
        {
            public string Text, TableName, RoomName;

            public void SaveLiveHh(string hh, DateTime datePlayed, string tableName, string roomName, string dirPath = null)
            {
                Text = hh;
                TableName = tableName;
                RoomName = roomName;
            }

            public bool IsSaved(long gameNumber, DateTime datePlayed, string tableName, string roomName, string dirPath = null) => Text != null;
        }

        private static App.Choices.RoomStateChange PmState(Priority command, int[] board, params App.Choices.ScPlayerState[] seats)
        {
            return new App.Choices.RoomStateChange
            {
                HeroCardIds = new[] { 12, 25 },
                Room = new App.Choices.StateDetails
                {
                    Settings = new App.Choices.RoomSettings { Id = 77, TableSize = 6, SmallBlind = 1, BigBlind = 2, GameTypeName = "HOLDEM" },
                    Players = seats.ToList(),
                    Command = command,
                    GameNumber = 800000001,
                    BoardCardCodes = board,
                },
            };
        }

        private static App.Choices.ScPlayerState Seat(long uuid, string nick, long stack, long invested, StageCode stage, Format role, bool isHero = false)
        {
            return new App.Choices.ScPlayerState
            {
                Player = new App.Choices.CardRef { HandId = uuid, Identifier = nick },
                Stack = stack,
                Amount = invested,
                Action = stage,
                Posting = role,
                DealerIndex = role == Format.Layout1 ? 1 : 0,
                CardCodes = isHero ? new[] { 12, 25 } : null,
            };
        }

        private static App.Choices.RoomStateChange Won(App.Choices.RoomStateChange state, long uuid, string nick, long amount)
        {
            state.Room.WinInfo = new App.Choices.WinInfo
            {
                Entries =
                {
                    new App.Choices.PotEntry { Players = new[] { new App.Choices.CardRef { HandId = uuid, Identifier = nick } }, Amounts = new[] { amount } },
                },
            };
            return state;
        }

    }
}
