/*
 * Adds the default Omaha game-type profiles when the stored config has none, gives each a fresh
 * short id, and saves only in that case.
 */
using System.Linq;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class Update3_2_1_208 : IUpdateStartupHandler
    {
        public string Version => "3.2.1.208";

        public void OnUpdatedFirstRun()
        {
            if (!ConfigGameTypes.I.GameTypeProfiles.Any(h => h.GameTypesRange.IsOmaha))
            {
                var defConfig = new ConfigGameTypes().Default();

                foreach (var defaultGameType in defConfig.GameTypeProfiles.Where(h => h.GameTypesRange.IsOmaha))
                {
                    // Ids are generated against the current list, which already holds profiles
                    // added in earlier iterations.
                    defaultGameType.Id = IdHelper.GenerateUniqueShortId(ConfigGameTypes.I.GameTypeProfiles.ToList(h => h.Id));
                    ConfigGameTypes.I.GameTypeProfiles.Add(defaultGameType);
                }

                ConfigGameTypes.I.Save();
            }
        }
    }
}
