/*
 * Gives a name for the Filter type and wires one handler to an entity type's created, saved and
 * deleted events.
 */
using System;
using Common;
using Common.ObjectCopier;
using Gurock.SmartInspect;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class MultiEntityHelper
    {
        public static string GetEntityName<T>()
        {
            if (typeof(T) == typeof(Filter))
            {
                return "Filter";    
            }
            // Every type other than Filter throws NotImplementedException.
            throw new NotImplementedException(typeof(T).ToString());
        }
        
        /// <summary>
        /// Cloned events are not subscribed by this method.
        /// </summary>
        public static void SubscribeOnMultiEntityChanged<T>(Action<T> action) where T : MultiEntity
        {
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<T>>().Subscribe(action);
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<T>>().Subscribe(action);
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<T>>().Subscribe(action);
        }
    }
    
}
