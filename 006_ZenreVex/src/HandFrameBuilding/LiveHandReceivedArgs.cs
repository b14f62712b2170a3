using System.Collections.Generic;
using JalriVo;

namespace HandFrameBuilding
{
    public class LiveHandReceivedArgs
    {
        public global::ActionFiltering.HandState Target;

        public global::Placeholders.TableContext Source;

        /// <summary>
        /// Not initialized here; stays null unless the sender assigns a list.
        /// </summary>
        public List<JalriVo.ILiveAction> Actions;

        public bool IsRunning;

        public bool IsEnabled;

        public bool IsPaused;
    }
}
