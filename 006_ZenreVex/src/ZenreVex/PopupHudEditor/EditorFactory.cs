using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor
{
    public class EditorFactory
    {
        /// <summary>
        /// Keyed by the exact runtime model type; a subtype does not match its base type's entry.
        /// </summary>
        public static Dictionary<Type, Object> Data = new Dictionary<Type, object>();

        /// <summary>
        /// Registering the same type again replaces the earlier constructor.
        /// </summary>
        public static void RegisterViewModel<T>(Func<T, UndoRedoManager, Object, ViewModelBase> constructor)
        {
            Data.AddOrSet(typeof(T), new Func<Object, UndoRedoManager, Object, ViewModelBase>((m, u, p) => constructor((T)m, u, p)));
        }
        
        public static ViewModelBase GetViewModel<T>(T model, UndoRedoManager undoRedoManager, Object parent)
        {
            // Looks up by model.GetType(), not by T, so the registration must be for the concrete
            // runtime type.
            return Data.GetValue(model.GetType()).Cast<Func<Object, UndoRedoManager, Object, ViewModelBase>>()(model, undoRedoManager, parent);
        }
    }
}
