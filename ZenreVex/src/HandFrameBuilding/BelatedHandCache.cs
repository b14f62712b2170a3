/*
 * Holds completed hands whose game number is still zero until a known game number arrives, then
 * numbers them backwards from that value and passes each to the subscribed handlers. AddHand
 * queues a hand and rejects hands that are numbered, unfinished or already queued.
 * ExtractBelatedHands assigns the numbers, raises the extracted event for each hand and then
 * empties the queue. Clear drops queued hands without raising anything. One lock object guards
 * both the queue and the handler delegate, so subscription changes never interleave with an
 * extraction.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ActionFiltering;
using Common;
using Gurock.SmartInspect;

namespace HandFrameBuilding
{
    /// <summary>
    /// Предоставляет метод отложенного запуска обработки N-рук
    /// </summary>
    public class BelatedHandCache
    {
        private readonly Session session;
        /// <summary>
        /// Multicast delegate combined and split under thislock; null while nobody is subscribed,
        /// which the null-conditional invoke in ExtractBelatedHands relies on.
        /// </summary>
        private Action<HandState> extractedAction;
        public List<HandState> PendingHands = new List<HandState>();
        private object thislock = new object();

        public Session LogSession => session;

        public void SubscribeExtracted(Action<HandState> handler)
        {
            lock (this.thislock)
            {
                this.extractedAction += handler;
            }
        }

        public void UnsubscribeExtracted(Action<HandState> handler)
        {
            lock (this.thislock)
            {
                this.extractedAction -= handler;
            }
        }

        public BelatedHandCache(Session session = null)
        {
            this.session = session;
        }

        public void AddHand(HandState hand)
        {
            if (hand.Info.GetGameNumber() != 0)
            {
                throw new InvalidOperationException("Can cache gamenumbers only with zero gamenmber");
            }
            if (!hand.IsCompleted)
            {
                throw new InvalidOperationException("Can cache only completed hands");
            }

            lock (this.thislock)
            {
                // Contains uses HandState equality, so adding the same hand twice throws instead
                // of giving it two numbers later.
                if (this.PendingHands.Contains(hand))
                {
                    throw new InvalidOperationException("Hand has been already added");
                }
                this.PendingHands.Add(hand);
                this.LogSession?.LogVerbose("Hand added to UnknownGamenumbersHandsCache");
            }
        }
        public void ExtractBelatedHands(long gameNumber)
        {
            lock (this.thislock)
            {
                if (this.PendingHands.Count > 0)
                {
                    for (int i = 0; i < this.PendingHands.Count; i++)
                    {
                        var belatedHand = this.PendingHands[i];
                        // The numbers run consecutively and end one below gameNumber. With three
                        // pending hands and gameNumber 100, the hands become 97, 98 and 99 in the
                        // order they were added.
                        belatedHand.Info.SetGameNumber(gameNumber - this.PendingHands.Count + i);
                        this.LogSession?.LogVerbose($"Extracted belated hand #{belatedHand.Info.GetGameNumber()}");
                        // Handlers run while the lock is held. AddHand, Clear and subscription
                        // calls from other threads wait until every handler has returned.
                        this.extractedAction?.Invoke(belatedHand);
                    }

                    // The queue is cleared only after the loop. If a handler throws, every hand
                    // stays queued, including those already numbered and dispatched.
                    this.PendingHands.Clear();
                }
            }
        }
        public void Clear()
        {
            lock (this.thislock)
            {
                this.PendingHands.Clear();
            }
        }

    }
}
