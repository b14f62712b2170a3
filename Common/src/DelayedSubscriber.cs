/*
 * Debounces events: each OnEvent waits IntervalMs and then runs the action only if no later
 * OnEvent arrived meanwhile, so a burst of events yields one call with the last argument.
 */
using System;
using System.Threading.Tasks;

namespace Common
{
    public class DelayedSubscriber<T>
    {
        private readonly Action<T> _action;
        private object _lastEventTag;

        public int IntervalMs = 2000;
        public DelayedSubscriber(Action<T> action)
        {
            _action = action;
        }
        public void OnEvent(T arg)
        {
            var tag = new object();
            _lastEventTag = tag;
            // The action runs in a continuation on the thread pool, not on the caller's thread.
            Task.Delay(IntervalMs).ContinueWith(_ =>
            {
                // Reference comparison against the newest tag; any newer event has replaced it.
                if (tag == _lastEventTag)
                {
                    _action(arg);
                }
            });
        }
    }
}
