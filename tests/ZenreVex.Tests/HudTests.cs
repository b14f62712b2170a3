using System;
using System.IO;
using System.Linq;
using App.Hud.Display;
using Common;
using HandModels;
using Xunit;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests
{
    public class HudTests
    {
        private static HandRecord PartyPokerHand() =>
            HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", "Parsing", "PartyPokerCash.txt")));

        [Fact]
        public void PartyPokerNamesAreCachedBySeatForTheWindowTheGameStartedAt()
        {
            var hand = PartyPokerHand();
            var names = new PlayerNameCache();
            var tableHwnd = new IntPtr(0x5A01);

            Workflow.EventAggregator.GetEvent<TableGameStartedEvent>()
                .Publish(new TableGameStartedArgs(hand.GameNumber, Rooms.PartyPoker, tableHwnd, SideSoftware.PartyCaption));
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Publish(hand);

            Assert.Equal(tableHwnd, Workflow.Get<GameTableRegistry>().FindTableByGame(hand.GameNumber));
            Assert.Equal("Alice", names.GetPlayerName(tableHwnd, 1));
            Assert.Equal("Bob", names.GetPlayerName(tableHwnd, 2));
            Assert.Equal("Carol", names.GetPlayerName(tableHwnd, 3));
            Assert.Null(names.GetPlayerName(tableHwnd, 4));
        }

        [Fact]
        public void DisplayOptionsStackRangeInBigBlindsKeepsOnlyThePlayersInsideIt()
        {
            // Starting stacks: Alice 100 BB, Bob 20 BB, Carol 250 BB; effective 100, 20 and 100.
            var hand = HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", "Parsing", "PokerStarsThreeBet.txt")));
            string Shown(DisplayOptions options) => string.Join(" ", hand.Players.Where(p => DisplayOptionsHelper.HitsInitialOptions(hand, p, hand.Hero, options, 0, false, null, 0)).Select(p => p.Nickname));

            Assert.Equal("Alice", Shown(new DisplayOptions { InitialStacksizeInBBRange = new Range(50, 150) }));
            Assert.Equal("Alice Carol", Shown(new DisplayOptions { EffInitialStacksizeInBBRange = new Range(50, 150) }));
        }

        [Fact]
        public void DisplayOptionsHeroStraddleFlagsSplitHandsByTheHerosStraddle()
        {
            // Alice, the hero, straddles; without the straddle line the same hand has none.
            var text = File.ReadAllText(Path.Combine("Data", "Parsing", "PokerStarsThreeBet.txt"));
            var straddled = HandRecord.ParseOrThrow(text.Replace("Carol: posts big blind $0.10", "Carol: posts big blind $0.10\nAlice: posts straddle $0.20").Replace("raises $0.20 to $0.30", "raises $0.10 to $0.30"));
            var plain = HandRecord.ParseOrThrow(text);
            bool Hits(HandRecord hand, DisplayOptions options) => DisplayOptionsHelper.HitsInitialOptions(hand, hand.GetPlayer("Bob"), hand.Hero, options, 0, false, null, 0);

            Assert.Equal((true, false), (Hits(straddled, new DisplayOptions { HeroPostedStraddle = true }), Hits(plain, new DisplayOptions { HeroPostedStraddle = true })));
            Assert.Equal((false, true), (Hits(straddled, new DisplayOptions { HeroNotPostedStraddle = true }), Hits(plain, new DisplayOptions { HeroNotPostedStraddle = true })));
        }

        [Fact]
        public void LiveHudDataOfAPlayerCarriesHisPreflopLineAndFirstActionStack()
        {
            // Alice opens, Bob (20 BB) 3-bets, Carol folds, Alice calls: Alice and Bob are heads-up on the flop.
            var hand = HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", "Parsing", "PokerStarsThreeBet.txt")));
            ZenreVex.DataModel.PlayerDynamicDisplayData Data(string nickname) => PlayerDisplayMapper.BuildDisplayData(hand, hand.GetPlayer(nickname), null);
            var alice = Data("Alice");
            var bob = Data("Bob");

            Assert.Equal((true, true, false, false, true), (alice.OpenRaisedPreflop, alice.Called3betPreflop, alice.CalledOpenRaisePreflop, alice.Did3betPreflop, alice.IsHeadsUpOnFlop));
            Assert.Equal((false, false, false, true, true), (bob.OpenRaisedPreflop, bob.Called3betPreflop, bob.CalledOpenRaisePreflop, bob.Did3betPreflop, bob.IsHeadsUpOnFlop));
            Assert.False(Data("Carol").IsHeadsUpOnFlop);
            Assert.Equal((100, 19.5), (alice.EffStackOnFirstActionInBB, bob.EffStackOnFirstActionInBB));
        }

        [Fact]
        public void GameStartedInAnotherRoomIsNotMatchedToAPartyPokerWindow()
        {
            var registry = Workflow.Get<GameTableRegistry>();
            long gameNumber = 81000000000L + new Random().Next(1000000);

            Workflow.EventAggregator.GetEvent<TableGameStartedEvent>()
                .Publish(new TableGameStartedArgs(gameNumber, Rooms.PokerStars, new IntPtr(0x5A02), SideSoftware.PartyCaption));

            Assert.Null(registry.FindTableByGame(gameNumber));
        }

        [Fact]
        public void HandReadFromAFileWhileAutoImportIsStoppedAddsNoTableStats()
        {
            var registry = new TableStatsRegistry();
            var hand = PartyPokerHand();
            hand.TableHwnd = new IntPtr(0x5A03);

            Workflow.EventAggregator.GetEvent<PsdChanged>().Publish(new PsdChangedEventArgs
            {
                PlayerAliasKey = PlayerAliasKey.FromSinglePlayer("Alice", Rooms.PartyPoker),
                Hand = hand
            });

            Assert.False(AutoImportWorker.IsStarted);
            Assert.Null(registry.FindTableStats(hand.TableHwnd));
        }

        [Fact]
        public void HudItemMovedWithTheReplayerSynchronisedGivesTheReplayerTheSameOffsetAndBothAreReadBack()
        {
            ZenreVex.Model.ModelModule.LoadProtoMetadata();
            var config = new ConfigHudPositioning { SynchronizeReplayerHud = true };
            var positionId = new HudPositionId(Rooms.PokerStars, 6, null, HudPositionedItemTypes.StatPageItem, 2, Guid.NewGuid(), false, HudPositionContextTypes.LiveTable);

            var moved = config.OnUserShift(positionId, new RelativePoint(0.1, 0.05)).ToList();

            Assert.Equal((HudPositionContextTypes.LiveTable, HudPositionContextTypes.Replayer), (moved[0].PositionId.ContextType, moved[1].PositionId.ContextType));
            Assert.Equal(moved[0].Delta.Value, moved[1].Delta.Value);
            // The positions file is written through the protobuf contract.
            Assert.Equal(new[] { 0.05, 0.05 }, config.CloneByProto().UserDeltas.Select(d => d.Delta.Value.Y));
        }
    }
}
