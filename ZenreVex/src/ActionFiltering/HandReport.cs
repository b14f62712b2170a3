/*
 * Groups the parts of one hand's report in public fields, all left null by the empty constructor.
 */
using System.Collections.Generic;
using JalriVo;

namespace ActionFiltering
{
    public class HandReport
    {
        public ActionResolver Info;
        public ActionLive Actions;
        public DealLive Deal;
        public List<ShowedCardsLive> ShowedCards;
        public SummaryLive Summary;

        public HandReport()
        {
        }
    }
}
