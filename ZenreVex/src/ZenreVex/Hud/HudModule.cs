using App.Hud.Display;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Registers the HUD services: the table window finder, the system-wide keyboard and the hot
    /// key monitors over it, and the HUD manager that routes hands to the tables.
    /// HudBaseController must be registered before.
    /// </summary>
    public class HudModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance<IConverter2>(new TableWindowFinder());
            Workflow.RegisterInstance<ISystemWideKeyMonitor>(new SystemWideKeyMonitor(new BlockNextHotKeyHookPolicy()));
            Workflow.RegisterInstance(new SystemWideHotKeyMonitor());
            Workflow.RegisterInstance(new TableHudHotKeyMonitor());
            Workflow.RegisterInstance(new HudManager(Workflow.Get<IConverter2>()));
        }
    }
}
