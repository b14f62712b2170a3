using System.IO;
using Common;
using HandModels;
using Xunit;
using ZenreVex.Database;
using ZenreVex.MarkedHands;

namespace ZenreVex.Tests
{
    /// <summary>
    /// Marked hands and hand remarks: a label put on a hand marks it (MarkedHandsProvider listens
    /// to HandLabelAdded), and notes on a hand are kept in the remarks file.
    /// </summary>
    public class MarkedHandsTests
    {
        private static string HandHistory() => File.ReadAllText(Path.Combine("Data", "Parsing", "PokerStarsCash.txt"));

        [Fact]
        public void ALabelPutOnAHandMarksIt()
        {
            var provider = new MarkedHandsProvider();
            var hand = HandRecord.Create(HandHistory());
            provider.Unmark(hand);

            Workflow.EventAggregator.GetEvent<HandLabelAdded>().Publish(new RemarkedHand { GameNumber = hand.GameNumber, Room = hand.Room, HandHistory = HandHistory() });

            Assert.True(provider.IsHandMarked(hand));

            provider.Unmark(hand);
            Assert.False(provider.IsHandMarked(hand));
        }

        [Fact]
        public void NotesOnAHandAreKeptUntilCleared()
        {
            var hand = HandRecord.Create(HandHistory());
            var remarked = new RemarkedHand { GameNumber = hand.GameNumber, Room = hand.Room, HandHistory = HandHistory(), Notes = "hero overplayed" };

            new RemarkedHandsRepository().Save(remarked);

            var reloaded = new RemarkedHandsRepository();
            Assert.True(reloaded.HasRemarks(hand.Room, hand.GameNumber));
            Assert.Equal("hero overplayed", reloaded.FindRemarkedHand(hand.Room, hand.GameNumber).Notes);

            remarked.Notes = " ";
            reloaded.Save(remarked);
            Assert.False(new RemarkedHandsRepository().HasRemarks(hand.Room, hand.GameNumber));
        }
    }
}
