/*
 * Scrollable collection whose keys are already the items. LoadItem returns each key unchanged, and
 * no initial values are passed.
 */
using System.Collections.Generic;
using Common;

namespace ZenreVex.Common.Controls.ViewModels
{
    public class ScrollableObservableCollection<TValue> : ScrollableLazyObservableCollection<TValue, TValue>
    {
        public ScrollableObservableCollection(List<TValue> values, SessionAdvanced log = null) : base(values, null, log)
        {
        }

        public override TValue LoadItem(TValue key)
        {
            return key;
        }
    }
}
