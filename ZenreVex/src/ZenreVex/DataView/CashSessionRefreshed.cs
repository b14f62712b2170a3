using Microsoft.Practices.Prism.Events;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A cash session was refreshed: its view model is published once its graph has loaded.
    /// </summary>
    public class CashSessionRefreshed : CompositePresentationEvent<CashSessionViewModel>
    {
    }
}
