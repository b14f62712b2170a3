using System;
using System.Collections.Generic;
using Common.CompositeEvents;

namespace Common
{
    /// <summary>
    /// Remembers, per type, the file, the format service and the default value of an object kept
    /// in a single file. Behind Workflow.RegisterPath/Load/Save.
    /// </summary>
    public static class SingleFileObjectManager
    {
        private class Registration
        {
            public string Path;
            public ISaveLoadObjectService Service;
            public object DefaultValue;
        }

        private static readonly object _lock = new object();
        private static readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();

        public static void RegisterPath<T>(string path, ISaveLoadObjectService saveLoadService, T defValue)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            if (saveLoadService == null) throw new ArgumentNullException(nameof(saveLoadService));

            lock (_lock)
                _registrations[typeof(T)] = new Registration { Path = path, Service = saveLoadService, DefaultValue = defValue };
        }

        /// <summary>
        /// Reads the registered file; when it is missing or unreadable, returns the registered
        /// default value.
        /// </summary>
        public static T Load<T>()
        {
            var registration = GetRegistration<T>();
            var loaded = registration.Service.TryLoadObject<T>(registration.Path);
            return loaded != null ? loaded : (T)registration.DefaultValue;
        }

        /// <summary>Writes the object to the registered file and publishes SingletonChanged&lt;T&gt;.</summary>
        public static void Save<T>(T obj)
        {
            var registration = GetRegistration<T>();
            registration.Service.SaveObject(registration.Path, obj);
            Workflow.EventAggregator.GetEvent<SingletonChanged<T>>().Publish(obj);
        }

        private static Registration GetRegistration<T>()
        {
            lock (_lock)
            {
                Registration registration;
                if (!_registrations.TryGetValue(typeof(T), out registration))
                    throw new InvalidOperationException($"No file path is registered for {typeof(T)}");
                return registration;
            }
        }
    }
}
