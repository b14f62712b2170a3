/*
 * Builds the view for a whole stat page by adding one positioned item view per stat page item onto
 * a StatsPagePanel. In read-only contexts, only items whose display options match the player's
 * dynamic display data are shown. In selected contexts, any item holding a preflop chart is
 * skipped and a warning is raised once. Each item is aligned top-left, with its margin set from
 * the item's bounds, so the panel places it at absolute coordinates.
 */
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
public class StatPageViewLogical : FrameworkElementLogical
{
    public string Header;
    private readonly static PreflopChartsDetectionManager PreflopDetectionManager = Workflow.Get<PreflopChartsDetectionManager>();

    public StatPageViewLogical(StatPage statPage, StatisticsViewData data, ViewState context)
    {
        foreach (var statPageItem in statPage.StatPageItems.Where(x => !context.IsReadOnly || DisplayOptionsHelper.HitsDynamicOptions(x.DisplayOptions, data.PlayerDynamicDisplayData)))
        {
            if (context.IsSelected && PreflopDetectionManager.StatPageItemContainsPreflopChart(statPageItem.IdInPage))
            {
                PreflopDetectionManager.ShowWarningOnce();
                continue;
            }
            AddLogicalChild(new StatPageItemViewLogical(statPageItem, data, context).AlignTopLeft().WithMargin(statPageItem.Bounds.Left, statPageItem.Bounds.Top, 0, 0));
        }
    }

    public override System.Windows.FrameworkElement GetRootView()
    {
        return new StatsPagePanel();
    }

    /// <summary>
    /// Children go straight into the panel's Children collection, where the margins set in the
    /// constructor position them.
    /// </summary>
    public override void AddChild(System.Windows.FrameworkElement rootView, System.Windows.FrameworkElement child)
    {
        (rootView as StatsPagePanel).Children.Add(child);
    }
}
}
