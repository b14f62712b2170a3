/*
 * Keeps a static list of filter view models ordered by selection: each pool selection event
 * removes the model's earlier entry and appends it, so the most recently selected one is last.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;

namespace ZenreVex.FilterEditor
{
  public class ViewedFiltersProvider
  {
    public static List<FilterViewModel> ViewedFilters;

    static ViewedFiltersProvider()
    {
        ViewedFilters = new List<FilterViewModel>();
        Workflow.EventAggregator.GetEvent<SelectedItemChangedInItemsPool<FilterViewModel>>().Subscribe(SelectedModelChangedEventHandler);
    }

    private static void SelectedModelChangedEventHandler(FilterViewModel model)
    {
      ViewedFilters.RemoveIfExists(model);
      ViewedFilters.Add(model);
    }
  }
}
