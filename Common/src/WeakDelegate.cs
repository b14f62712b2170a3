/*
 * Keeps a delegate's method with only a weak reference to its target, so the target can still be
 * garbage-collected; after collection, Invoke returns null instead of calling.
 */
using System;
using System.Reflection;

namespace Common
{
    public class WeakDelegate
    {
        private WeakReference m_TargetRef;
        private MethodInfo m_Method;

        public WeakDelegate(Delegate del)
        {
            m_TargetRef = new WeakReference(del.Target);
            m_Method = del.Method;
        }

        public object Invoke(params object[] args)
        {
            var target = m_TargetRef.Target;
            if (target != null)
                return m_Method.Invoke(target, args);
            else
                return null;
        }

        /// <summary>
        /// isAlive separates a collected target from a method that itself returned null.
        /// </summary>
        public object Invoke(out bool isAlive, params object[] args)
        {
            var target = m_TargetRef.Target;
            isAlive = (target != null);
            if (target != null)
                return m_Method.Invoke(target, args);
            else
                return null;
        }
    }
}
