/*
 * Collects the hands of one game number in order, clearing the list whenever a hand from a
 * different game arrives, and flags the game complete once a finished hand is added; every access
 * to the hand list is locked.
 */
using System.Collections.Generic;
using System.Linq;
using HandModels;

namespace App.Hud.Display
{
    public class HandHistoryTracker
    {
        public long GameNumber;

        private List<HandRecord> hands = new List<HandRecord>();

        public bool GameComplete { get; private set; }

        public HandRecord GetLastHand()
        {
            lock (hands)
            {
                return hands.LastOrDefault();
            }
        }

        public bool IsLastHand(HandRecord hand)
        {
            lock (hands)
            {
                return hands.LastOrDefault() == hand;
            }
        }

        public void AddHand(HandRecord hand)
        {
            lock (hands)
            {
                // A hand from another game starts the list over; since GameNumber defaults to 0,
                // the very first hand also resets unless its game number is 0.
                if (hand.GameNumber != GameNumber)
                {
                    GameNumber = hand.GameNumber;
                    hands.Clear();
                    GameComplete = false;
                }

                hands.Add(hand);
                if (hand.SourceInfo != null && hand.SourceInfo.IsFinished)
                {
                    GameComplete = true;
                }
            }
        }
    }
}
