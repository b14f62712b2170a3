// Stand-in for Prism 4 events (Microsoft.Practices.Prism.Events), not served by any package registry.
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>Identifies one subscription; returned by Subscribe.</summary>
    public class SubscriptionToken
    {
    }
}
