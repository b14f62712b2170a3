/*
 * Turns the older negative preflop-diagram hide flags into positive alternative-range show flags
 * and saves them, as the update handler for version 3.1.17.
 */
using ZenreVex.Config;
using System;

namespace ZenreVex
{
    public class Update3_1_17 : IUpdateStartupHandler
    {
        public string Version => "3.1.17";

        public void OnUpdatedFirstRun()
        {
            // A location shows only when neither hide-all nor its own hide flag is set; e.g.
            // hide-all false and hide-in-HUD true gives false.
            ConfigPreflopDiagram.Instance.DisplayAlternativeRangeInHUD =
                !ConfigPreflopDiagram.Instance.DoNotDisplaySecondDiagramAtAll && !ConfigPreflopDiagram.Instance.DoNotDisplayDoubleDiagramInHUD;

            ConfigPreflopDiagram.Instance.DisplayAlternativeRangeInPopups =
                !ConfigPreflopDiagram.Instance.DoNotDisplaySecondDiagramAtAll && !ConfigPreflopDiagram.Instance.DoNotDisplaySecondDiagramInMainPopup;

            ConfigPreflopDiagram.Instance.DisplayAlternativeRangeInStatInfo =
                !ConfigPreflopDiagram.Instance.DoNotDisplaySecondDiagramAtAll;

            ConfigPreflopDiagram.Instance.SeparateAlternativeRangeInStatInfo =
                ConfigPreflopDiagram.Instance.DisplaySecondDiagramSeparateInStatsPopup;

            ConfigPreflopDiagram.Instance.Save();
        }
    }
}
