/*
 * Keeps static registries that map a model type to a view model constructor. The constructor takes
 * the model plus zero, one or two extra parameters. RegisterViewModel stores the delegate, and the
 * matching GetViewModel looks it up by typeof(T), converts it back and invokes it. A type must be
 * registered with a given arity before GetViewModel is called for it.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class ViewModelFactory
    {
        /// <summary>
        /// There is one registry per parameter count, so the same model type can have a constructor
        /// of each arity.
        /// </summary>
        private static Dictionary<Type, object> Data = new Dictionary<Type, object>();
        private static Dictionary<Type, object> DataWithParam1 = new Dictionary<Type, object>();
        private static Dictionary<Type, object> DataWithParam2 = new Dictionary<Type, object>();

        public static void RegisterViewModel<T>(Func<T, ViewModelBase<T>> viewModelContructor)
        {
            Data.AddOrSet(typeof(T), viewModelContructor);
        }

        public static void RegisterViewModel<T, TParam1>(Func<T, TParam1, ViewModelBase<T>> viewModelContructor)
        {
            DataWithParam1.AddOrSet(typeof(T), viewModelContructor);
        }

        public static void RegisterViewModel<T, TParam1, TParam2>(Func<T, TParam1, TParam2, ViewModelBase<T>> viewModelContructor)
        {
            DataWithParam2.AddOrSet(typeof(T), viewModelContructor);
        }

        public static ViewModelBase<T> GetViewModel<T>(T model)
        {
            // The key is the type argument T, not the runtime type of model, so a derived model
            // passed as its base type finds the base registration.
            return Data.GetValue(typeof(T)).Cast<Func<T, ViewModelBase<T>>>()(model);
        }

        public static ViewModelBase<T> GetViewModel<T, TParam1>(T model, TParam1 param1)
        {
            return DataWithParam1.GetValue(typeof(T)).Cast<Func<T, TParam1, ViewModelBase<T>>>()(model, param1);
        }

        public static ViewModelBase<T> GetViewModel<T, TParam1, TParam2>(T model, TParam1 param1, TParam2 param2)
        {
            return DataWithParam2.GetValue(typeof(T)).Cast<Func<T, TParam1, TParam2, ViewModelBase<T>>>()(model, param1, param2);
        }
    }
}
