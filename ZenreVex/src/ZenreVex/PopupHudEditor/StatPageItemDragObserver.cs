/*
 * Tracks a drag of a stat page item in the popup HUD editor and picks the stat page it will be
 * dropped into. OnDragStarted caches the item's enclosing item, that item's stat page, the
 * outermost stat page and the candidate items whose popup has a selected page. Each OnDragDelta
 * call then chooses at most one target page from the item's centre and raises WantsReceiveItem on
 * it, lowering it on the others. OnDragCompleted fits the item inside the target and moves it
 * there in one undo transaction. The three methods expect that call order, and each one logs and
 * swallows its own exceptions.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.PopupHudEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public class StatPageItemDragObserver : IDragObserver
    {
        private readonly StatPageItemViewModel draggedItem;

        /// <summary>
        /// The dragged item's descendants, used in OnDragDelta so an item cannot be dropped onto
        /// one of its own children.
        /// </summary>
        private List<Object> draggedItemChildren;
        /// <summary>
        /// First StatPageItemViewModel yielded by GetAllParents; stays null for an item with no
        /// enclosing item.
        /// </summary>
        private StatPageItemViewModel draggedItemParent;
        /// <summary>
        /// Stat page of the enclosing item, chosen as the target once the dragged item leaves that
        /// item's bounds.
        /// </summary>
        private StatPageViewModel draggedItemParentStatPage;

        /// <summary>
        /// Items whose content is a popup with a selected page. The dragged item, its parent and
        /// its descendants are filtered out in OnDragDelta, not here.
        /// </summary>
        private List<StatPageItemViewModel> everyStatPageItemsExceptDraggedItemAndChildren;

        public StatPageItemDragObserver(StatPageItemViewModel draggedItem)
        {
            this.draggedItem = draggedItem;
        }

        public void OnDragCompleted()
        {
            try
            {
                // With no target chosen by the last OnDragDelta, the drop does nothing.
                if (_targetContainer != null)
                {                   
                    StatPageItemViewModel parent = _targetContainer.FindParent<StatPageItemViewModel>();

                    // With no enclosing item, the parent area is an infinite rectangle at the
                    // origin, so only the lower bound of 2 limits the position.
                    Rect parentBoundaries = parent != null ? parent.GetBoundsRelativeToRoot().Shift(parent.GetGapBetweenContent().Left, parent.GetGapBetweenContent().Top) : new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity);
                    Rect draggedBoundaries = draggedItem.GetBoundsRelativeToRoot();

                    // Converts to coordinates relative to the parent's content, at least 2; for
                    // example, dragged X 150 and parent X 100 give x = 50.
                    double x = Math.Max(2, draggedBoundaries.X - parentBoundaries.X);
                    double y = Math.Max(2, draggedBoundaries.Y - parentBoundaries.Y);

                    // don't let the item out of the canvas
                    if (x + draggedBoundaries.Width > parentBoundaries.Width - 10)
                        x = parentBoundaries.Width - draggedBoundaries.Width - 10;

                    if (y + draggedBoundaries.Height > parentBoundaries.Height - 10)
                        y = parentBoundaries.Height - draggedBoundaries.Height - 10;

                    // Max is applied again because the clamp above can go negative. An item 300
                    // wide in a parent 250 wide gets x = 250 - 300 - 10 = -60, which becomes 2.
                    draggedItem.SetBounds(new Rect(Math.Max(2, x), Math.Max(2, y), draggedBoundaries.Width, draggedBoundaries.Height));

                    StatPageViewModel statPageParent = draggedItem.Parent as StatPageViewModel;

                    // Removal and insertion share one undo transaction, so a single undo reverts
                    // the whole move.
                    using (new UndoTransaction(statPageParent.UndoRedoManager))
                    {
                        statPageParent.RemoveItem(draggedItem);
                        _targetContainer.AddItem(draggedItem).IsSelected = true;
                    }

                    // The drop is finished, so the target stops showing that it wants the item.
                    _targetContainer.WantsReceiveItem = false;
                }
            }
            catch (Exception e)
            {
                // A failure is logged as a unique warning and not rethrown, and the bounds set
                // above are kept.
                LogSessions.Editor.LogExceptionUnique("in StatPageItemDragObserver.OnDragCompleted", e, null, Gurock.SmartInspect.Level.Warning);
            }
        }

        public void OnDragStarted()
        {
            try
            {
                draggedItemParent = draggedItem.GetAllParents()
                    .OfType<StatPageItemViewModel>()
                    .FirstOrDefault();

                if (draggedItemParent != null)
                    draggedItemParentStatPage = draggedItemParent.GetAllParents()
                        .OfType<StatPageViewModel>()
                        .FirstOrDefault();

                // Last() throws when the item has no StatPageViewModel ancestor; the catch below
                // logs that case.
                root = draggedItem.GetAllParents().OfType<StatPageViewModel>().Last();


                everyStatPageItemsExceptDraggedItemAndChildren = root.GetAllItems()
                    .Where(o => o.Content is PopupViewModel && o.Content.Cast<PopupViewModel>().SelectedStatPage != null)
                    .ToList();

                // Reversed, so OnDragDelta tests candidates from the end of GetAllItems' order,
                // and the first match wins.
                everyStatPageItemsExceptDraggedItemAndChildren.Reverse();

                draggedItemChildren = draggedItem.GetAllChildren().ToList();
            }
            catch (Exception e)
            {
                LogSessions.Editor.LogExceptionUnique("in StatPageItemDragObserver.OnDragStarted", e, null, Gurock.SmartInspect.Level.Warning);
            }
        }

        /// <summary>
        /// Target page chosen by the latest OnDragDelta, or null; OnDragCompleted reads it.
        /// </summary>
        StatPageViewModel _targetContainer;
        /// <summary>
        /// Outermost stat page, source of the candidate items.
        /// </summary>
        StatPageViewModel root;

        public void OnDragDelta()
        {
            try
            {
                Point center = draggedItem.GetBoundsRelativeToRoot().Center();

                // Cleared on every call so a target from an earlier delta is not kept once the
                // item moves away.
                _targetContainer = null;

                // first check is the item within the bounds of a StatPage
                // and don't let a page to be put on itself or its children
                foreach (var otherStatPageItem in everyStatPageItemsExceptDraggedItemAndChildren.Where(o => o != draggedItem && o != draggedItemParent && !draggedItemChildren.Contains(o)))
                {
                    Rect otherBounds = otherStatPageItem.GetVisibleBoundsRelativeToRoot();

                    PopupViewModel popupViewModel = otherStatPageItem.Content.Cast<PopupViewModel>();

                    // A candidate qualifies only if the centre is inside its visible bounds and
                    // not over any popup item on its selected page, which leaves a nested popup to
                    // claim the drop.
                    if (otherBounds.Contains(center) && popupViewModel.SelectedStatPage != null
                        // and none of the popups on that page is under the item
                        && popupViewModel.SelectedStatPage.StatPageItems.Where(o=>o.Content is PopupViewModel).All(o => !o.GetVisibleBoundsRelativeToRoot().Contains(center)))
                    {
                        (otherStatPageItem.Content as PopupViewModel).SelectedStatPage.WantsReceiveItem = true;
                        _targetContainer = (otherStatPageItem.Content as PopupViewModel).SelectedStatPage;

                        break;
                    }
                }

                // if there is a parent item and the item is outside of its bounds, place it into the parent's stat page
                if (draggedItemParent != null)
                {
                    // Runs after the loop, so leaving the enclosing item overrides any popup
                    // match. For example, with a parent 200 wide, a centre X of 210 makes the
                    // parent's stat page the target.
                    if (draggedItem.Bounds.Center.X > draggedItemParent.Bounds.Width || draggedItem.Bounds.Center.Y > draggedItemParent.Bounds.Height || draggedItem.Bounds.X < -10 || draggedItem.Bounds.Y < -10)
                    {
                        _targetContainer = draggedItemParentStatPage;
                        _targetContainer.WantsReceiveItem = true;
                    }
                }

                // make sure other StatPages doesn't want a drop - only one can 
                everyStatPageItemsExceptDraggedItemAndChildren
                    .Select(o => o.Content).Cast<PopupViewModel>()
                    .Select(x => x.SelectedStatPage)
                    .NotEqual(_targetContainer).ForEach(x => { x.WantsReceiveItem = false; }); 
                
                // The parent's stat page is cleared separately here, because the candidate list
                // above does not supply it.
                if (draggedItemParentStatPage != _targetContainer && draggedItemParentStatPage != null)                
                    draggedItemParentStatPage.WantsReceiveItem = false;               
            }
            catch (Exception e)
            {
                // Logged without the unique or warning options and swallowed, so the next delta
                // runs normally.
                LogSessions.Editor.LogException("in StatPageItemDragObserver.OnDragDelta", e);
            }
        }
    }
}
