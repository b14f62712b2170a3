using Common;
using HandModels;
using JalriVo.LiveActions;

namespace ActionFiltering
{
    /// <summary>
    /// Builds the program's hand model from the live actions of one hand.
    /// </summary>
    public interface ILiveActionHhBuilder : IConverter<LiveHandActions, HandRecord>
    {
    }
}
