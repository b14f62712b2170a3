using System.Collections.Generic;
using JalriVo;

namespace HandFrameBuilding
{
    public class LiveHandReceivedArgs
    {
        public global::ActionFiltering.HandState Hand;

        public global::Placeholders.TableContext TableCtx;

        /// <summary>
        /// Not initialized here; stays null unless the sender assigns a list.
        /// </summary>
        public List<JalriVo.ILiveAction> LiveActions;

        public bool IsRunning;

        public bool IsEnabled;

        public bool IsPaused;

        /// <summary>
        /// A state of the pending hand (its players only), which does not replace the current hand.
        /// </summary>
        public bool IsReady;

        /// <summary>
        /// The state that gave the current hand the game number it lacked.
        /// </summary>
        public bool IsFinal;

        /// <summary>
        /// The seats' players were updated.
        /// </summary>
        public bool IsPlayerUpdated;
    }
}
