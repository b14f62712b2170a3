/*
 * Prism event whose payload is PsdChangedEventArgs; FiltersDataChangedEventAggregator subscribes
 * to it.
 */
namespace ZenreVex.DataView
{
    public class PsdChanged : Microsoft.Practices.Prism.Events.CompositePresentationEvent<PsdChangedEventArgs>
    {
    }
}
