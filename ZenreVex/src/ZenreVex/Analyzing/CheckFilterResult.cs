using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;

namespace ZenreVex.Analyzing
{
    /// <summary>
    /// The check of one filter for one player of a hand, with the action that matched it.
    /// </summary>
    public class CheckFilterResult
    {
        public PlayerState PlayerInHand;
        public ActionInHand HitedAction;
        public HitCaseOpp HitCaseOpp;
    }
}
