using HandModels;
using JalriVo.LiveActions;

namespace ActionFiltering
{
    /// <summary>
    /// Base of the live-action hand builders (LiveHandConverter).
    /// </summary>
    public abstract class LiveActionHhBuilderBase : ILiveActionHhBuilder
    {
        public abstract HandRecord Convert(LiveHandActions liveHandActions);
    }
}
