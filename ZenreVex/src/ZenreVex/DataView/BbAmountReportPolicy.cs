using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Groups hands by the big blind.
    /// </summary>
    public class BbAmountReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(HandRecord reportHandData) => reportHandData.BigBlind;
    }
}
