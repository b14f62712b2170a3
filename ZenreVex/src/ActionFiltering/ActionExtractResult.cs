using System.Collections.Generic;
using JalriVo;

namespace ActionFiltering
{
    /// <summary>
    /// What one extraction step pulled out of a frame: a deal, an action, shown cards or a summary.
    /// </summary>
    public class ActionExtractResult
    {
        public DealLive DealLive;
        public ActionLive ActionLive;
        public List<ShowedCardsLive> ShowedCardsLives;
        public SummaryLive SummaryLive;
        public ILiveAction ExtractedActionLive;
    }
}
