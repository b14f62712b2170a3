using System.Linq;
using System.Windows;
using Common;
using dalbeRel;
using Placeholders;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// A new install has no HUD or popup profile, and a game type that names none takes the first
    /// there is: the start creates one of each that is missing, a stats table of VPIP and PFR.
    /// </summary>
    public static class DefaultProfiles
    {
        public static void CreateIfNone()
        {
            bool noHud = !Workflow.Get<EntityRepository<HudProfile>>().Entities.Any();
            bool noPopup = !Workflow.Get<EntityRepository<PopupProfile>>().Entities.Any();
            if (!noHud && !noPopup)
                return;

            var filters = Workflow.Get<Factory<Filter>>();
            Filter vpip = filters.CreateObject(StatBuilder.Create().Street(Streets.Preflop).PlayerCalls.Or.PlayerRaises.Compile(), "VPIP");
            Filter pfr = filters.CreateObject(StatBuilder.Create().Street(Streets.Preflop).PlayerRaises.Compile(), "PFR");
            if (noHud)
                Workflow.Get<Factory<HudProfile>>().CreateObject(new HudProfile { Popup = StatsPopup(vpip, pfr) }, "Default");
            if (noPopup)
                Workflow.Get<Factory<PopupProfile>>().CreateObject(new PopupProfile(StatsPopup(vpip, pfr)), "Default");
        }

        private static Popup StatsPopup(params Filter[] stats)
        {
            var table = new StatsTable(stats.Length, 1, stats.Select((stat, column) => new StatsTableCell { Column = column, Content = new StatCellContent<Filter>(stat.Id) }).ToArray());
            var page = new StatPage("Stats");
            page.StatPageItems.Add(new StatPageItem { Bounds = new Rect(0, 0, double.NaN, double.NaN), Content = table });
            var popup = new Popup();
            popup.StatPages.Add(page);
            return popup;
        }
    }
}
