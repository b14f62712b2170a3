/*
 * Opens a standalone statistics popup window and builds the visual tree of its tabs in stages.
 * OpenMainPopup wraps a StatisticsPopupViewLogical in a PopupWindowLogical, creates and tags the
 * window, and calls InitializePopup before showing it. InitializePopup adds the tab control and
 * the tab shells, builds the selected tab synchronously and queues the other pages' children at
 * Background dispatcher priority. Selecting a tab queues any still-uninitialized children of that
 * page at Normal priority. BuildVisualTree skips logical elements already marked initialized, so
 * whichever queued build runs second does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using Hud.Stats;
using Placeholders;

namespace ZenreVex.DataView
{
    public class ManualPopupHelper
    {
        /// <summary>
        /// Opens the main popup window with the player statistics.
        /// </summary>
        public static Window OpenMainPopup(StatisticsViewData data, ViewState context,
            PopupProfile popupProfile, int firstSelectedTabIndex = 0)
        {
            // A popup with no stat pages produces no window. The method logs a warning and returns
            // null, so callers must handle null.
            if (popupProfile.Popup.StatPages.Count == 0)
            {
                LogSessions.Main.LogWarning($"Trying to open popup with StatPages.Count == 0");
                return null;
            }

            var popupViewLogical = new StatisticsPopupViewLogical(data, context, popupProfile);

            // Must be set before GetRootView at the next step, because that method reads it. False
            // means dragging this window does not pin it.
            var popupWindowLogical = new PopupWindowLogical(popupViewLogical)
            {
                PinOnMoved = false
            };

            // The window is made directly from GetRootView rather than through BuildVisualTree, so
            // RootView and the attached logical view are assigned by hand just below.
            var popupWindow = ((Window)popupWindowLogical.GetRootView()).ToForceGCOnClosed(GCHelper.CollectAndLog);
            popupWindow.Title = data.PlayerAliasKeyTitle;
            popupWindowLogical.RootView = popupWindow;
            popupWindow.SetLogicalView(popupWindowLogical);

            SaveNotesInWindowHelper.SetEnabled(popupWindow, true);
            SaveNotesInWindowHelper.SetPlayer(popupWindow, data.PlayerAliasKey);

            // Opens the window near the mouse, offset by -50 and -75, and fits it to the monitor.
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(popupWindow, -50, -75);
            PopupHelper.SetIsMainPopup(popupWindow, true);
            PopupHelper.SetPlayerAliasKey(popupWindow, data.PlayerAliasKey);
            // Content is built before Show, so the selected tab is complete when the window first
            // appears.
            InitializePopup(popupWindow, popupWindowLogical, popupViewLogical, firstSelectedTabIndex);
            popupWindow.Topmost = true;
            popupWindow.Show();
            return popupWindow;
        }

        /// <summary>
        /// Builds visual tree to the root view
        /// </summary>
        public static FrameworkElement InitializePopup(FrameworkElement parentView, FrameworkElementLogical parentViewLogical,
            FrameworkElementLogical popupViewLogical, int firstSelectedTabIndex = 0)
        {
            // Goes through PopupWindowLogical.AddChild when the parent is a popup window, which
            // makes the popup the window content. The cast below throws unless the popup's root
            // view is a TabControl.
            var popup = ManualTreeHelper.AddRootViewToParent(popupViewLogical, parentView, parentViewLogical);
            var tabControl = (TabControl)popup;

            tabControl.SelectionChanged += (sender, args) =>
                SelectTab(tabControl.SelectedItem.Cast<TabItem>());

            // Only the tab items and each tab's first child (the page container) are attached
            // here. The page contents are built below.
            foreach (var tabItemLogical in popupViewLogical.Children)
            {
                var tabItem = ManualTreeHelper.AddRootViewToParent(tabItemLogical, popup, popupViewLogical);
                if (tabItemLogical.FirstChild != null)
                {
                    ManualTreeHelper.AddRootViewToParent(tabItemLogical.FirstChild, tabItem, tabItemLogical);
                }
            }

            // firstSelectedTabIndex must be a valid index into Children, or the indexer throws.
            // Items and Children line up because the tabs were added in order.
            var firstSelectedTabItemLogical = popupViewLogical.Children[firstSelectedTabIndex];
            ManualTreeHelper.BuildVisualTree(popup.Cast<ItemsControl>().Items[firstSelectedTabIndex] as FrameworkElement,
                firstSelectedTabItemLogical.FirstChild, null);

            //not-awaiting цикл построения/обновления других табов.
            for (int i = 0; i < popupViewLogical.Children.Count; i++)
            {
                if (i != firstSelectedTabIndex)
                {
                    // Pages whose first child yields null are skipped, and the Items count check
                    // guards the index.
                    var statPageLogical = popupViewLogical.Children[i].FirstChild.Cast<StatPageViewLogical>();
                    if (statPageLogical != null && tabControl.Items.Count > i)
                    {
                        var tabContent = tabControl.Items[i].Cast<TabItem>().Content.Cast<FrameworkElement>();
                        foreach (var notInitializedChild in statPageLogical.Children)
                        {
                            // Each child is queued separately at Background priority, so the
                            // window can be shown before these pages are finished.
                            DispatcherHelper.Invoke(() =>
                                    ManualTreeHelper.BuildVisualTree(tabContent, notInitializedChild, null),
                                DispatcherPriority.Background);
                        }
                    }
                }
            }

            return popup;
        }

        /// <summary>
        /// Принудительно вызывает построение вьюшек при выборе вкладки.
        /// </summary>
        private static void SelectTab(TabItem tab)
        {
            if (tab != null)
            {
                // Reads the attached logical view that AddRootViewToParent stored on the tab.
                // BuildNotInitializedChildren only builds children not yet marked initialized.
                var logicalTab = tab.GetLogicalView().FirstChild.Cast<StatPageViewLogical>();
                if (logicalTab != null)
                {
                    var content = (FrameworkElement)tab.Content;
                    DispatcherHelper.Invoke(() =>
                            content.BuildNotInitializedChildren(logicalTab, null)
                        , DispatcherPriority.Normal);
                }
            }
        }
    }
}
