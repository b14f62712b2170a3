/*
 * Generic, per-instance form of the same idea: each provider subscribes when it is constructed and
 * keeps its own list, moving each newly selected entity to the end.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common;

namespace ZenreVex.FilterEditor
{
  public class ViewedMultiEntitiesProvider<T>
  {
    public List<T> ViewedEntities = new List<T>();

    public ViewedMultiEntitiesProvider()
    {
      Workflow.EventAggregator.GetEvent<SelectedItemChangedInItemsPool<T>>().Subscribe(SelectedModelChangedEventHandler);
    }

    private void SelectedModelChangedEventHandler(T entity)
    {
      ViewedEntities.RemoveIfExists(entity);
      ViewedEntities.Add(entity);
    }
  }
}
