using System.IO;
using System.Linq;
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
        public void AHandFromTheMarkedListMarkedAgainKeepsItsTextAndStaysListed()
        {
            var provider = new MarkedHandsProvider();
            var marked = HandRecord.Create(HandHistory());
            provider.Mark(marked);
            var hand = provider.GetMarkedHands().Single(h => h.GameNumber == marked.GameNumber);

            provider.Unmark(hand);
            provider.Mark(hand);

            Assert.Equal(HandHistory().Trim(), File.ReadAllText(PathsProvider.MarkedHandsDir + "\\" + hand.GetRoom() + "\\" + hand.GameNumber + ".txt").Trim());
            Assert.Contains(provider.GetMarkedHands(), h => h.GameNumber == hand.GameNumber);
            provider.Unmark(hand);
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
