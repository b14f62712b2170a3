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

        public global::ActionFiltering.HandState Hand { get => Target; set => Target = value; }
        public global::ActionFiltering.HandState A => Target;
        public global::Placeholders.TableContext Context { get => Source; set => Source = value; }
        public global::Placeholders.TableContext jih => Source;
        public List<JalriVo.ILiveAction> LiveActions { get => Actions; set => Actions = value; }
        public bool IsReady { get => IsRunning; set => IsRunning = value; }
        public bool IsFinal { get => IsEnabled; set => IsEnabled = value; }
        public bool HasSummary { get => IsPaused; set => IsPaused = value; }

        /// <summary>
        /// The seats' players were updated (sent with HasSummary).
        /// </summary>
        public bool a => IsPaused;
    }
}
