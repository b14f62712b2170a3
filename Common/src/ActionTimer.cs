/*
 * A System.Timers.Timer that runs a stored action on each Elapsed event; Launch starts it and
 * returns the same instance so it can be chained.
 */
using System;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Common
{
    public class ActionTimer : Timer
    {
        private readonly Action _action;

        public ActionTimer(int intervalMs, Action action)
        {
            _action = action;
            Interval = intervalMs;
            Elapsed += (s, e) => Action();
        }

        public ActionTimer Launch()
        {
            Start();
            return this;
        }
        
        /// <summary>
        /// Virtual so a subclass can replace the callback; with a null action, ticks do nothing.
        /// </summary>
        public virtual void Action()
        {
            _action?.Invoke();
        }
    }

}
