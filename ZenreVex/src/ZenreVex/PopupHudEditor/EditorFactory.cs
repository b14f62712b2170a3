/*
 * Maps each cell and page item model type to a function that builds its editor view model, so code
 * holding only a model object can get the matching view model through GetViewModel. The static
 * constructor fills the table with the built-in types, and RegisterViewModel can add more or
 * replace one at any time.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public static class EditorFactory
    {
        /// <summary>
        /// Keyed by the exact model type; each value is a Func taking the model as object, an
        /// UndoRedoManager and a parent.
        /// </summary>
        public static Dictionary<Type, Object> Data = new Dictionary<Type, object>();

        /// <summary>
        /// The view models of the cell and page item contents the editors show.
        /// </summary>
        static EditorFactory()
        {
            RegisterViewModel<TextCellContent>((m, u, p) => new TextCellContentViewModel(m, u, p));
            RegisterViewModel<NicknameCellContent>((m, u, p) => new NicknameCellContentViewModel(m, u, p));
            RegisterViewModel<CashWinRateCellContent>((m, u, p) => new CashWinRateContentViewModel(m, u, p));
            RegisterViewModel<StacksizeCellContent>((m, u, p) => new StacksizeCellContentViewModel(m, u, p));
            RegisterViewModel<EffStacksizeCellContent>((m, u, p) => new EffStacksizeCellContentViewModel(m, u, p));
            RegisterViewModel<EffStacksizeVsHeroCellContent>((m, u, p) => new EffStacksizeVsHeroCellContentViewModel(m, u, p));
            RegisterViewModel<BlindsVsStealCellContent>((m, u, p) => new BlindsVsStealCellContentViewModel(m, u, p));
            RegisterViewModel<StatCellContent<Filter>>((m, u, p) => new FilterCellContentViewModel(m, u, p));
            RegisterViewModel<StatCellContent<ExpressionStat>>((m, u, p) => new ExpressionStatCellContentViewModel(m, u, p));
            RegisterViewModel<HandsCounterCellContent>((m, u, p) => new HandsCounterCellContentViewModel(m, u, p));
            // This constructor takes no undo manager, so u is ignored and true is passed as
            // setModel; the badge entry below works the same way.
            RegisterViewModel<NotesIconCellContent>((m, u, p) => new NotesIconCellContentViewModel(m, true, p));
            RegisterViewModel<BadgeCellContent>((m, u, p) => new BadgeCellContentViewModel(m, true, p));
            // The parent arrives only if it is a StatsTableCellViewModel; any other parent is
            // passed as null.
            RegisterViewModel<PostflopDiagramCellContent>((m, u, p) => new PostflopDiagramCellContentViewModel(m, p as StatsTableCellViewModel, u));
            RegisterViewModel<NotesContainer>((m, u, p) => new NotesContainerViewModel(m, p));
            RegisterViewModel<HandsContainer>((m, u, p) => new HandsContainerViewModel(m, u, p));
            RegisterViewModel<Popup>((m, u, p) => new PopupViewModel(m, p));
        }

        public static void RegisterViewModel<T>(Func<T, UndoRedoManager, Object, ViewModelBase> constructor)
        {
            // The typed constructor is wrapped in an object-typed one that casts the model back to
            // T, so entries for different types fit in one dictionary; registering the same T
            // again replaces the entry.
            Data.AddOrSet(typeof(T), new Func<Object, UndoRedoManager, Object, ViewModelBase>((m, u, p) => constructor((T)m, u, p)));
        }
        
        public static ViewModelBase GetViewModel<T>(this T model, UndoRedoManager undoRedoManager, Object parent)
        {
            // The lookup uses the runtime type, not T, so a model held as object still finds its
            // entry. A subclass of a registered type needs an entry of its own, and a null model
            // throws here.
            return Data.GetValue(model.GetType()).Cast<Func<Object, UndoRedoManager, Object, ViewModelBase>>()(model, undoRedoManager, parent);
        }
    }
}
