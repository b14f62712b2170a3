// Stand-in for Prism 4 events (Microsoft.Practices.Prism.Events), not served by any package registry.
using System;
using System.Reflection;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>An event carrying a payload of type TPayload, published on the publisher's thread.</summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return InternalSubscribe(action);
        }

        public void Publish(TPayload payload)
        {
            try
            {
                InternalPublish(payload);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
