using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The filter results of one hand, one entry per checked player (fss).
    /// </summary>
    public class HandFilterResults
    {
        public List<HandFilterResult> fss = new List<HandFilterResult>();
    }
}
