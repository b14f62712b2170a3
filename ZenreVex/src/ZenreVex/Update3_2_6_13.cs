/*
 * One-time migration that adds the default ShortDeckFamily and OmahaFive game type profiles to the
 * saved configuration when the user has none of that family. Each family is checked on its own, so
 * a user who already has one family still gets the other.
 */
using System.Linq;
using Common;
using ZenreVex;
using ZenreVex.Model;

namespace ZenreVex
{
    public class Update3_2_6_13: IUpdateStartupHandler
    {
        public string Version => "3.2.6.13";

        public void OnUpdatedFirstRun()
        {
            if (!ConfigGameTypes.I.GameTypeProfiles.Any(h => h.GameTypesRange.IsShortDeckFamily))
            {
                foreach (var profile in new ConfigGameTypes().Default().GameTypeProfiles.Where(h => h.GameTypesRange.IsShortDeckFamily))
                {
                    // Ids come from the live list on every pass, and that list already holds the
                    // profiles added earlier in this loop, so each new id is generated against
                    // them too.
                    profile.Id = IdHelper.GenerateUniqueShortId(ConfigGameTypes.I.GameTypeProfiles.ToList(h => h.Id));
                    ConfigGameTypes.I.GameTypeProfiles.Add(profile);   
                }
                // Save runs whenever the family was missing, even if the defaults contain no
                // matching profile.
                ConfigGameTypes.I.Save();
            }
            if (!ConfigGameTypes.I.GameTypeProfiles.Any(h => h.GameTypesRange.IsOmahaFive))
            {
                foreach (var profile in new ConfigGameTypes().Default().GameTypeProfiles.Where(h => h.GameTypesRange.IsOmahaFive))
                {
                    profile.Id = IdHelper.GenerateUniqueShortId(ConfigGameTypes.I.GameTypeProfiles.ToList(h => h.Id));
                    ConfigGameTypes.I.GameTypeProfiles.Add(profile);   
                }
                ConfigGameTypes.I.Save();
            }
        }
    }
}
