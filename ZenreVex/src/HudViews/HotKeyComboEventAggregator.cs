using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Hot key combos pressed and released over one table HUD, passed to the stats tables that
    /// show or hide cells by them. Subscribers are held weakly, like the other HUD aggregators, so
    /// a stats table dropped from the tree stops receiving.
    /// </summary>
    public class HotKeyComboEventAggregator
    {
        private readonly List<(HotKeyCombo Combo, WeakDelegate Action)> pressedSubscribers = new List<(HotKeyCombo, WeakDelegate)>();
        private readonly List<(HotKeyCombo Combo, WeakDelegate Action)> releasedSubscribers = new List<(HotKeyCombo, WeakDelegate)>();
        private readonly object sync = new object();

        public void SubscribeHotKeyComboPressed(HotKeyCombo combo, Action<HotKeyCombo> action)
        {
            lock (sync)
                pressedSubscribers.Add((combo, new WeakDelegate(action)));
        }

        public void SubscribeHotKeyComboReleased(HotKeyCombo combo, Action<HotKeyCombo> action)
        {
            lock (sync)
                releasedSubscribers.Add((combo, new WeakDelegate(action)));
        }

        public void PublishHotKeyComboPressed(HotKeyCombo combo) => Publish(pressedSubscribers, combo);

        public void PublishHotKeyComboReleased(HotKeyCombo combo) => Publish(releasedSubscribers, combo);

        /// <summary>
        /// Calls every subscriber of the same combo; subscribers whose target is gone are dropped.
        /// </summary>
        private void Publish(List<(HotKeyCombo Combo, WeakDelegate Action)> subscribers, HotKeyCombo combo)
        {
            List<(HotKeyCombo Combo, WeakDelegate Action)> matching;
            lock (sync)
                matching = subscribers.Where(s => s.Combo.IsSame(combo)).ToList();

            foreach (var subscriber in matching)
            {
                subscriber.Action.Invoke(out bool isAlive, combo);
                if (!isAlive)
                {
                    lock (sync)
                        subscribers.Remove(subscriber);
                }
            }
        }
    }
}
