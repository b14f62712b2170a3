using JalriVo.LiveActions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalriVo
{
    /// <summary>
    /// Keeps one converter and one accumulated action list per game number. Both dictionaries are
    /// only touched under the lock, so they stay in step across threads.
    /// </summary>
    public class LiveDataFlowManager<T> where T : ILiveData
    {
        private readonly IHandLiveActionConverterFactory<T> _converterFactory;
        private Dictionary<long, LiveHandActions> _currentHands = new Dictionary<long, LiveHandActions>();
        private Dictionary<long, IHandLiveActionConveter<T>> _converterPerHand = new Dictionary<long, IHandLiveActionConveter<T>>();

        // private sync object
        private object _lockObject = new object();

        public LiveDataFlowManager(IHandLiveActionConverterFactory<T> converterFactory)
        {
            _converterFactory = converterFactory;
        }

        /// <summary>
        /// Null when no converter exists for the game, because its start data never came or the
        /// hand was already removed.
        /// </summary>
        public List<T> GetProcessedMessages(long gameNumber)
        {
            // lock
            lock (_lockObject)
            {
                // get converter for hand
                if (_converterPerHand.TryGetValue(gameNumber, out IHandLiveActionConveter<T> converter))
                {
                    return converter.GetProcessedMessages();
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a clone so callers never hold the cached list. Returns null, with actionsChanged
        /// false, for data of a hand whose start was not seen.
        /// </summary>
        public LiveHandActions HandleLiveData(T liveData, out bool actionsChanged)
        {
            // lock
            lock (_lockObject)
            {
                var gameNumber = liveData.GameNumber;

                // check if this is starting hand live data
                if (liveData.IsStartingHandData)
                {
                    // lets check if this is still processing
                    if (_converterPerHand.ContainsKey(gameNumber))
                    {
                        throw new System.InvalidOperationException($"Converter for hand #{gameNumber} already exists");
                    }

                    // lets check if it's still here
                    if (_currentHands.ContainsKey(gameNumber))
                    {
                        throw new System.InvalidOperationException($"Has already received some liveActions for hand #" + gameNumber);
                    }

                    // create converter from factory
                    var converter = _converterFactory.Create();

                    // add it to converter dictionary            
                    _converterPerHand.Add(gameNumber, converter);

                    // process data
                    var newActions = converter.HandleStateChange(liveData).ToList();

                    // create live hand action
                    var hand = new LiveHandActions().Add(newActions);

                    // add it to cache
                    _currentHands.Add(gameNumber, hand);

                    // notify that actions changed
                    actionsChanged = newActions.Count > 0;

                    // return clone
                    return hand.Clone();
                }

                // check if we already have a converter for this hand.
                if (_converterPerHand.TryGetValue(gameNumber, out var converter2))
                {
                    // verify fields for current live data based on current game state.
                    converter2.Verify(liveData);

                    // get liveAction for net flow
                    var newActions = converter2.HandleStateChange(liveData).ToList();

                    // add it to existing hand
                    var hand = _currentHands[gameNumber];
                    hand.Add(newActions);

                    // indicate that actions changed
                    actionsChanged = newActions.Count > 0;

                    // return clone
                    return hand.Clone();
                }

                // actions not changed
                actionsChanged = false;
                return null;
            }
        }

        /// <summary>
        /// Both entries stay until this is called. Until then, a new start with this game number
        /// throws.
        /// </summary>
        public void RemoveFromCache(long gameNumber)
        {
            // lock
            lock (_lockObject)
            {
                // remove from current
                _currentHands.Remove(gameNumber);

                // remove converter
                _converterPerHand.Remove(gameNumber);
            }
        }
    }
}
