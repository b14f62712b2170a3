/*
 * Opens a non-modal window for testing a filter against hands and starts the first search right
 * away.
 */
using System;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public class TestFilterSevice
    {
        public static void ShowTest(Filter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            var vm = new TestFilterViewModel(filter);
            var window = new TestFilterWindow {DataContext = vm}.SetToOpenNearMouseToFitMonitor(0, 0);
            window.Height = 700;

            window.Show();

            // Runs after Show, so the search starts once the window is visible; closing the window
            // triggers a logged garbage collection.
            vm.FindMoreHandsCommand.Execute(null);
            window.Closed += delegate
            {
                GCHelper.CollectAndLog();
            };
        }
    }
}
