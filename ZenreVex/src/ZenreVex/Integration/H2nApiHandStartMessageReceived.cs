/*
 * Prism event whose subscribers receive a CalsaLiaApiMessageReceivedEventArgs payload.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Integration
{
    public class H2nApiHandStartMessageReceived : CompositePresentationEvent<CalsaLiaApiMessageReceivedEventArgs>
    {
    }
}
