using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Knows which HUD stat page items hold a preflop chart (a preflop diagram, also inside a nested
    /// popup). A selected HUD context leaves those items out and warns about it once per run.
    /// Prepared by ModelModule after the HUD profiles are loaded.
    /// </summary>
    public class PreflopChartsDetectionManager
    {
        private readonly HashSet<int> _itemsWithPreflopChart = new HashSet<int>();
        private int _isWarningShown;

        public PreflopChartsDetectionManager Prepare()
        {
            foreach (var hudProfile in HudProfile.GetAll())
            {
                foreach (var item in hudProfile.Popup.StatPages.SelectMany(page => page.StatPageItems))
                {
                    if (ContainsPreflopChart(item))
                        _itemsWithPreflopChart.Add(item.IdInPage);
                }
            }
            return this;
        }

        public bool StatPageItemContainsPreflopChart(int idInPage)
        {
            return _itemsWithPreflopChart.Contains(idInPage);
        }

        public void ShowWarningOnce()
        {
            if (Interlocked.Exchange(ref _isWarningShown, 1) == 0)
                Workflow.Get<IMessageDialogService>()?.ShowOkDialog("Preflop charts are not shown in this HUD mode; the HUD items holding them are hidden.");
        }

        private static bool ContainsPreflopChart(StatPageItem item)
        {
            return item.Content is PreflopDiagramOptions
                || item.Content is Popup popup && popup.GetAllStatPageItems().Any(nested => nested.Content is PreflopDiagramOptions);
        }
    }
}
