/*
 * Extension that builds the view model for a stat page item according to its content's model type.
 * StatsTable content gets a StatsTablePageItemViewModel, PreflopDiagramOptions content gets a
 * PreflopDiagramPageItemViewModel, and any other content gets a plain StatPageItemViewModel. The
 * undo manager and parent are passed through unchanged.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public static class StatPageItemViewModelFactory
    {

        public static StatPageItemViewModel GetViewModel(this Model.StatPageItem statPageItem, UndoRedoManager undoRedoManager, object parent)
        {
            if (statPageItem.Content is Model.StatsTable)
            {
                var model = (statPageItem.Content as Model.StatsTable);
                return new StatsTablePageItemViewModel(statPageItem, new StatsTableViewModel(model, undoRedoManager, null), undoRedoManager, parent);
            }
            else if (statPageItem.Content is Model.PreflopDiagramOptions)
                return new PreflopDiagramPageItemViewModel(statPageItem, new PreflopDiagramViewModel(statPageItem.Content as Model.PreflopDiagramOptions, null, undoRedoManager), undoRedoManager, parent);
            else{ 

            // Any other content builds its inner view model through its own GetViewModel
            // extension.
            return new StatPageItemViewModel(statPageItem, statPageItem.Content.GetViewModel(undoRedoManager, parent), undoRedoManager, parent); }
        }

    }
}
