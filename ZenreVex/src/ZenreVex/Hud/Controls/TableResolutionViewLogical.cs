/*
 * Shows a resolution picker in the HUD's top-right corner, offset by the configured gap values.
 * Its view model is built from the resolution service and the configured table sizes.
 */
using ZenreVex.Common;
using ZenreVex.Common.Extensions;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.HandScreening;
using ZenreVex.HandScreening.Controls;
using ZenreVex.Hud.Helpers;
using System.Windows;
using HandModels;
using ZenreVex.Hud;
using Common;
using App.Hud.Display;

namespace ZenreVex.Hud.Controls
{
    public class TableResolutionViewLogical : FrameworkElementLogical, IHaveTableSizeChangedHandler
    {
        private readonly WindowResolutionService _windowResolutionService;

        public TableResolutionViewLogical(WindowResolutionService windowResolutionService)
        {
            _windowResolutionService = windowResolutionService;
            AlignTopRight();
            PositionItself();
        }

        public TableResolutionViewLogical PositionItself()
        {
            // The gaps are read from config on each call, so OnTableSizeChanged picks up new
            // values.
            WithMargin(0, ConfigHudGeneral.I.HudAreaGapY, ConfigHudGeneral.I.HudAreaGapX, 0);
            return this;
        }
        public override FrameworkElement GetRootView()
        {
            // Each call creates a new view and view model, using the table sizes as converted at
            // that moment.
            return new AsianTableResolutionView
            {
                DataContext = new WindowResolutionViewModel(_windowResolutionService, TableConfig.TableSizes.ToList(p=>p.ToSystemWindowsSize()))
            };
        }

        public void OnTableSizeChanged(ScaledArea hudArea)
        {
            PositionItself();
        }
    }
}
