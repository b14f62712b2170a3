using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Process-wide store of shared instances, one per type, plus named instances per type.
    /// Behind Workflow.RegisterInstance/Get.
    /// </summary>
    public static class ObjectRepository
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<Tuple<Type, string>, object> _instances = new Dictionary<Tuple<Type, string>, object>();

        public static void RegisterInstance<T>(T instance)
        {
            RegisterInstance(instance, null);
        }

        /// <summary>A later registration under the same type and name replaces the earlier one.</summary>
        public static void RegisterInstance<T>(T instance, string name)
        {
            lock (_lock)
                _instances[Tuple.Create(typeof(T), name)] = instance;
        }

        /// <summary>The instance registered for T, or default(T) when there is none.</summary>
        public static T Get<T>()
        {
            return Get<T>(null);
        }

        public static T Get<T>(string name)
        {
            lock (_lock)
            {
                object instance;
                return _instances.TryGetValue(Tuple.Create(typeof(T), name), out instance) ? (T)instance : default(T);
            }
        }

        public static void Clear()
        {
            lock (_lock)
                _instances.Clear();
        }
    }
}
