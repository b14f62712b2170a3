using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Common;
using ZenreVex.DataView.Controls;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// A scrolling list of hands over a HandViewsLazyCollection (its DataContext): the first hands
    /// load when the list is shown and more as it is scrolled down; each item is a HandView.
    /// </summary>
    public class HandListView : ScrollViewer
    {
        public HandListView()
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            var item = new FrameworkElementFactory(typeof(HandViewContainer));
            item.SetBinding(HandViewContainer.HandViewPropsProperty, new Binding());
            Content = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = item } };
            ((ItemsControl)Content).SetBinding(ItemsControl.ItemsSourceProperty, new Binding());
            Loaded += (s, e) => (DataContext as ILoadedObserver)?.OnLoaded();
            ScrollChanged += (s, e) => (DataContext as IVerticalScrollingObserver)?.OnVerticalScroll(e.ExtentHeight, e.VerticalOffset, e.ViewportHeight);
        }

        public static HandListView Create(List<HandIdViewProps> hands)
        {
            return new HandListView { DataContext = new HandViewsLazyCollection(hands) };
        }

        /// <summary>
        /// Hands already loaded are shown at once; their ids let the replayer list them.
        /// </summary>
        public static HandListView Create(List<HandViewProps> hands)
        {
            var ids = hands.Select(h => new HandIdViewProps { HandId = h.Hand.HandId, PlayerInFocus = h.PlayerInFocus, Group = h.Group, Context = h.Context, Options = h.Options }).ToList();
            return new HandListView { DataContext = new HandViewsLazyCollection(ids, hands) };
        }

        /// <summary>
        /// Keeps the list within half the screen's working area, so a long list scrolls inside a popup.
        /// </summary>
        public HandListView RestrictHeight()
        {
            MaxHeight = SystemParameters.WorkArea.Height / 2;
            return this;
        }
    }
}
