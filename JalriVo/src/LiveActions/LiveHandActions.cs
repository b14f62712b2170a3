/*
 * Holds the live actions of one hand: a start record kept apart, then the other actions in the
 * order they arrived. Add and FromLiveActionsList fill it. StreetActions walks that list and
 * changes street at each deal, which gives the flop, turn and river views. Verify uses those views
 * to check the street order. ToJson and Clone give log text and copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using Newtonsoft.Json;

namespace JalriVo.LiveActions
{
    public class LiveHandActions
    {
        public StartHandLive StartHandLive;

        public bool IsInitialIncompleteHand;
        public List<ILiveAction> Actions = new List<ILiveAction>();

        /// <summary>
        /// Zero while no start record has been added.
        /// </summary>
        public long GameNumber => StartHandLive?.GameNumber ?? 0;

        /// <summary>
        /// Unlike GameNumber, this reads StartHandLive with no null check, so it needs a started
        /// hand.
        /// </summary>
        public bool IsOmaha => StartHandLive.IsOmaha;

        /// <summary>
        /// An empty list gives false, so only a trailing HandEndLive marks the end.
        /// </summary>
        public bool IsEnded => Actions.LastOrDefault() is HandEndLive;

        public bool IsStarted => StartHandLive != null;

        /// <summary>
        /// The first item must be the start record: First throws on an empty list and the cast
        /// fails on any other type. The remaining items become Actions.
        /// </summary>
        public static LiveHandActions FromLiveActionsList(List<ILiveAction> liveActions)
        {
            if (liveActions == null)
            {
                throw new ArgumentNullException(nameof(liveActions));
            }

            return new LiveHandActions
            {
                StartHandLive = (StartHandLive)liveActions.First(),
                Actions = liveActions.GetRange(1, liveActions.Count -1).ToList()
            };
        }


        /// <summary>
        /// A later StartHandLive replaces the current one instead of going into Actions. Items
        /// before a failing one stay added.
        /// </summary>
        public LiveHandActions Add(IEnumerable<ILiveAction> liveActions)
        {
            foreach (var liveAction in liveActions)
            {
                if (liveAction == null)
                {
                    throw new InvalidOperationException("Live action action be null");
                }

                if (liveAction is StartHandLive startHandLive)
                {
                    StartHandLive = startHandLive;
                }
                else if(StartHandLive != null)
                {
                    Actions.Add(liveAction);
                }
                else
                {
                    throw new InvalidOperationException("Can't add " + liveAction.GetType().Name + " until StartHandLive added.");
                }

            }

            return this;
        }


        public IEnumerable<ActionLive> FlopActions => StreetActions(Streets.Flop);

        public IEnumerable<ActionLive> TurnActions => StreetActions(Streets.Turn);

        public IEnumerable<ActionLive> RiverActions => StreetActions(Streets.River);

        /// <summary>
        /// Actions before the first deal count as preflop. For Turn: the flop deal sets Flop and
        /// its actions are skipped, the turn deal's actions are yielded, and the river deal stops
        /// the loop because River &gt; Turn.
        /// </summary>
        public IEnumerable<ActionLive> StreetActions(Streets street)
        {
            var currentStreet = Streets.Preflop;
            foreach (var liveAction in Actions)
            {
                if (liveAction is DealLive dealLive)
                {
                    currentStreet = dealLive.Street;

                    if (currentStreet > street)
                    {
                        break;
                    }
                }
                else if (liveAction is ActionLive actionLive && street == currentStreet)
                {
                    yield return actionLive;
                }

            }
        }

        public void Verify()
        {
            StartHandLive.Verify();

            foreach (var verifiableLiveAction in Actions.OfType<IVerifiableLiveAction>())
            {
                verifiableLiveAction.Verify();
            }

            // A street with actions must not follow a street without any.
            if (!FlopActions.Any() && (TurnActions.Any() || RiverActions.Any()))
            {
                throw new InvalidOperationException("Flop actions are empty but actions in the later streets are found");
            }

            if (!TurnActions.Any() && RiverActions.Any())
            {
                throw new InvalidOperationException("Turn actions are empty but river actions are found.");
            }
        }

        /// <summary>
        /// The hand as indented JSON for the logs. Each action is written with its own fields; a
        /// property that cannot be read in the current state (e.g. the board of a preflop deal) is
        /// left out.
        /// </summary>
        public string ToJson()
        {
            // Marking each error handled skips the unreadable member instead of aborting the whole
            // serialization.
            return JsonConvert.SerializeObject(this, Formatting.Indented, new JsonSerializerSettings
            {
                Error = (s, e) => e.ErrorContext.Handled = true
            });
        }

        public LiveHandActions Clone()
        {
            // Each action is copied through its own Clone into a new list, so adding to the copy
            // leaves this hand unchanged.
            return new LiveHandActions
            {
                StartHandLive = StartHandLive?.Clone(),
                Actions = Actions.Select(x => x.Clone()).ToList(),
                IsInitialIncompleteHand = IsInitialIncompleteHand,
                
            };
        }
    }
}
