/*
 * Stat cell view model for filters; it lets the cell act as an IFilterContainer by exposing the
 * inherited EntityId as FilterId, so reads and writes through either go to one value.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class FilterCellContentViewModel : StatCellContentViewModel<Filter>, IFilterContainer
    {
        public FilterCellContentViewModel(StatCellContent<Filter> model, UndoRedoManager undoRedoManager, object parent) 
            :base(model, undoRedoManager, parent)
        {
        }
        #region Implementation of IFilterContainer
        public int FilterId { get => EntityId; set => EntityId = value; }
        #endregion
    }
}
