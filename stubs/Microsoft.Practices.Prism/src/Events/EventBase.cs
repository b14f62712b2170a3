// Stand-in for Prism 4 events (Microsoft.Practices.Prism.Events), not served by any package registry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Keeps the subscriptions of one event. As in Prism 4, a subscriber is held weakly: a handler
    /// whose target object has been collected is dropped at the next publish.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        protected SubscriptionToken InternalSubscribe(Delegate handler)
        {
            if (handler == null)
                throw new ArgumentNullException(nameof(handler));

            var subscription = new Subscription(handler);
            lock (_subscriptions)
                _subscriptions.Add(subscription);
            return subscription.Token;
        }

        /// <summary>Calls every live handler on the publisher's thread, in subscription order.</summary>
        protected void InternalPublish(params object[] arguments)
        {
            List<Delegate> handlers;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => !s.IsAlive);
                handlers = _subscriptions.Select(s => s.GetHandler()).Where(h => h != null).ToList();
            }

            foreach (var handler in handlers)
                handler.DynamicInvoke(arguments);
        }

        private sealed class Subscription
        {
            private readonly Delegate _strong;
            private readonly WeakReference _target;
            private readonly System.Reflection.MethodInfo _method;
            private readonly Type _delegateType;

            public Subscription(Delegate handler)
            {
                Token = new SubscriptionToken();
                if (handler.Target == null)
                {
                    _strong = handler;
                }
                else
                {
                    _target = new WeakReference(handler.Target);
                    _method = handler.Method;
                    _delegateType = handler.GetType();
                }
            }

            public SubscriptionToken Token { get; }

            public bool IsAlive => _strong != null || _target.IsAlive;

            public Delegate GetHandler()
            {
                if (_strong != null)
                    return _strong;
                var target = _target.Target;
                return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
            }
        }
    }
}
