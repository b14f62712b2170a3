/*
 * Creates hand live-action converters for one kind of live data.
 */
namespace JalriVo.LiveActions
{
    public interface IHandLiveActionConverterFactory<T> where T: ILiveData
    {
        IHandLiveActionConveter<T> Create();
    }
}
