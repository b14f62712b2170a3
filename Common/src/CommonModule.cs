using Microsoft.Practices.Prism.Events;

namespace Common
{
    /// <summary>
    /// First module of the start: a host that brings its own event aggregator hands it in here,
    /// so every Workflow.EventAggregator subscriber and publisher shares it. Without one the
    /// aggregator Workflow created stays.
    /// </summary>
    public class CommonModule
    {
        public void Initialize(IEventAggregator eventAggregator = null)
        {
            if (eventAggregator != null)
                Workflow.EventAggregator = eventAggregator;
        }
    }
}
