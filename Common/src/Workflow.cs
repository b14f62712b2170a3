/*
 * Gives static access to a shared Prism event aggregator, an object repository, and file
 * persistence through SingleFileObjectManager. Get creates and registers a missing instance, while
 * Find and Get(name) only look one up. A type must go through RegisterPath before Load, and
 * RegisterAndLoad does both and stores the result. Clear resets the repository and the aggregator.
 */
using System;
using Common.Services;
using Microsoft.Practices.Prism.Events;

namespace Common
{
    public static class Workflow
    {
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Clear replaces this aggregator, and any events fetched or subscriptions made earlier
        /// stay on the previous one.
        /// </summary>
        public static IEventAggregator EventAggregator { get; set; } = new EventAggregator();

        public static bool EnableAutoGeneration { get; set; }

        public static TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            return EventAggregator.GetEvent<TEventType>();
        }

        public static void RegisterInstance<T>(T instance)
        {
            ObjectRepository.RegisterInstance<T>(instance);
        }

        public static void RegisterInstance<T>(T instance, string name)
        {
            ObjectRepository.RegisterInstance<T>(instance, name);
        }

        /// <summary>
        /// Unlike Get, this never creates an instance. A missing registration raises
        /// InvalidOperationException naming the type.
        /// </summary>
        public static T GetOrThrow<T>() where T : class
        {
            var instance = ObjectRepository.Get<T>();
            if (instance == null)
                throw new InvalidOperationException($"{typeof(T)} is not defined in the workflow");

            return instance;
        }

        public static bool IsInitialized<T>() where T : class
        {
            lock (_lockObject)
            {
                return ObjectRepository.Get<T>() != null;
            }
        }

        public static T Find<T>()
        {
            lock (_lockObject)
            {
                return ObjectRepository.Get<T>();
            }
        }

        /// <summary>
        /// Example: the first Get&lt;Foo&gt;() for an unregistered class Foo builds it through its
        /// parameterless constructor, private ones included, and registers it. Later calls find
        /// that same object.
        /// </summary>
        public static T Get<T>() where T : class
        {
            lock (_lockObject)
            {
                var instance = ObjectRepository.Get<T>();
                if (instance == null)
                {
                    // An interface cannot be constructed. Without EnableAutoGeneration the
                    // instance stays null, and that null is registered and returned.
                    if (typeof(T).IsInterface == false)
                        instance = (T)Activator.CreateInstance(typeof(T), true);
                    else if (EnableAutoGeneration)
                        instance = new Moq.Mock<T>().Object;

                    ObjectRepository.RegisterInstance<T>(instance);
                }

                return instance;
            }
        }

        public static T Get<T>(string name)
        {
            return ObjectRepository.Get<T>(name);
        }

        /// <summary>
        /// The default value is a fresh instance built by T's parameterless constructor.
        /// </summary>
        public static void RegisterPath<T>(string path, ISaveLoadObjectService saveLoadObjectService) where T : new()
        {
            SingleFileObjectManager.RegisterPath<T>(path, saveLoadObjectService, Activator.CreateInstance<T>());
        }

        public static void RegisterPath<T>(string path, ISaveLoadObjectService saveLoadService, T defValue)
        {
            SingleFileObjectManager.RegisterPath<T>(path, saveLoadService, defValue);
        }

        public static T Load<T>()
        {
            return SingleFileObjectManager.Load<T>();
        }

        public static void RegisterAndLoad<T>(string path, ISaveLoadObjectService saveLoadObjectService) where T : new()
        {
            // Load needs the registered path, so this order is required.
            RegisterPath<T>(path, saveLoadObjectService);
            RegisterInstance<T>(Load<T>());
        }

        public static void RegisterAndLoad<T>(string path, ISaveLoadObjectService saveLoadObjectService, T defObj) where T : new()
        {
            RegisterPath<T>(path, saveLoadObjectService, defObj);
            RegisterInstance<T>(Load<T>());
        }

        /// <summary>
        /// Goes through Get, so an unregistered class is created and registered before it is saved.
        /// </summary>
        public static void Save<T>() where T : class
        {
            SingleFileObjectManager.Save<T>(Get<T>());
        }

        public static void Save<T>(T obj)
        {
            SingleFileObjectManager.Save<T>(obj);
        }

        /// <summary>
        /// Registers first, so the repository holds the same object that was written.
        /// </summary>
        public static void SaveNewInstance<T>(T obj)
        {
            RegisterInstance<T>(obj);
            Save<T>(obj);
        }

        public static void Subscribe<T, K>(Action<K> action) where T : CompositePresentationEvent<K>, new()
        {
            EventAggregator.GetEvent<T>().Subscribe(action);
        }

        public static void Clear()
        {
            ObjectRepository.Clear();
            EventAggregator = new EventAggregator();
        }

        /// <summary>
        /// Registers the mocked object as T and returns the Mock, so the caller can configure the
        /// instance the repository holds.
        /// </summary>
        public static Moq.Mock<T> Mock<T>() where T : class
        {
            var mock = new Moq.Mock<T>();
            RegisterInstance<T>(mock.Object);
            return mock;
        }
    }
}
