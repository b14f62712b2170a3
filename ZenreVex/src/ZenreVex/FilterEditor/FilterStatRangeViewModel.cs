/*
 * Edits a FilterStatRange made of a stat range, a minimum count of opportunities and a reference
 * to another Filter. SetModel wraps each part of the model in its own view model, and GetModel
 * writes them back into the given model object.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{

    public class FilterStatRangeViewModel : ViewModelBase<FilterStatRange>
    {
        private RangeViewModel rangeViewModel;
        private int minOpportuniesCount;
        private SelectableMultiEntityViewModel<Filter> filterViewModel;

        public FilterStatRangeViewModel(FilterStatRange model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public override void SetModel(FilterStatRange model)
        {
            // The second argument is the Range of a newly built FilterStatRange, and right-side
            // infinity is turned off for this range.
            Range = new RangeViewModel(model.Range, new FilterStatRange().Range, null)
            {
                IsRightInfinityPossible = false
            };

            MinOpportuniesCount = model.MinOpportuniesCount;

            // The stored FilterId is resolved to a Filter entity through FindEntity.
            Filter = new SelectableMultiEntityViewModel<Filter>(model.FilterId.FindEntity<Filter>());
        }

        public override FilterStatRange GetModel(FilterStatRange model)
        {
            model.Range = Range.GetModel();
            model.MinOpportuniesCount = MinOpportuniesCount;
            // When no filter is selected, the id is written as 0.
            model.FilterId = Filter.GetModel()?.Id ?? 0;

            return model;
        }

        public RangeViewModel Range
        {
            get { return rangeViewModel; }
            set
            {
                rangeViewModel = value;
                RaisePropertyChanged(nameof(Range));
            }
        }

        public int MinOpportuniesCount
        {
            get { return minOpportuniesCount; }
            set
            {
                minOpportuniesCount = value;
                RaisePropertyChanged(nameof(MinOpportuniesCount));
            }
        }

        public SelectableMultiEntityViewModel<Filter> Filter
        {
            get { return filterViewModel; }
            set
            {
                filterViewModel = value;
                RaisePropertyChanged(nameof(Filter));
            }
        }
    }
}
