/*
 * Transforms a hand's collected live actions and returns the result.
 */
namespace JalriVo.LiveActions
{
    public interface ILiveActionPostProcessor
    {
        LiveHandActions Process(LiveHandActions liveActions);
    }
}
