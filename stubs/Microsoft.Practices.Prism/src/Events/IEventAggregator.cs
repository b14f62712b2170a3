// Stand-in for Prism 4 events (Microsoft.Practices.Prism.Events), not served by any package registry.
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>Hands out one shared event instance per event type.</summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
