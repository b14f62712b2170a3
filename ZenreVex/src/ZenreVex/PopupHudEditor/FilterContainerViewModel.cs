/*
 * Base for editor items that carry an optional filter. The view model holds it as a Filter object
 * and the model holds it as a FilterId. SetModel and GetModel convert between the two, a dropped
 * filter becomes the assigned one, and saving a filter elsewhere refreshes the held instance when
 * the ids match.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class FilterContainerViewModel<T> : ViewModelBase<T>, IDropReceiver<Filter>, IFilterContainer where T : IFilterContainer
    {
        private readonly UndoRedoManager _undoRedoManager;

        protected FilterContainerViewModel(T model, UndoRedoManager undoRedoManager, object parent) : base(model, true, parent)
        {
            _undoRedoManager = undoRedoManager;
            // Replaces the held Filter with the newly saved instance of the same id, so edits made
            // in the filter editor show here.
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(h =>
            {
                if (h.Id == FilterId)
                {
                    Filter = h;
                }
            });
        }

        public Filter Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                RaisePropertyChanged("Filter");
            }
        }

        public int FilterId
        {
            get { return Filter?.Id ?? 0; }
            set
            {
                Filter = value.GetFilter();
                RaisePropertyChanged("FilterId");
            }
        }

        public override void SetModel(T model)
        {
            FilterId = model.FilterId;
        }

        public override T GetModel(T model)
        {
            // When there is no filter, id 0 is written.
            var filterid = Filter != null ? Filter.Id : 0;
            model.FilterId = filterid;
            return model;
        }

        private Filter _filter;

        public bool OnDragOver(Filter obj)
        {
            return true;
        }

        public void Receive(Filter filter)
        {
            FilterId = filter.Id;
        }
    }
}
