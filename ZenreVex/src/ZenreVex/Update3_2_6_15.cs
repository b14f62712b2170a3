/*
 * One-time migration that adds the default ShortDeckFamily game type profiles when the saved
 * configuration has none, using the same steps as the first block of Update3_2_6_13. If profiles
 * of that family are already present, the Any check finds them and nothing changes.
 */
using System.Linq;
using Common;
using ZenreVex;
using ZenreVex.Model;

namespace ZenreVex
{
    public class Update3_2_6_15: IUpdateStartupHandler
    {
        public string Version => "3.2.6.15";

        public void OnUpdatedFirstRun()
        {
            if (!ConfigGameTypes.I.GameTypeProfiles.Any(h => h.GameTypesRange.IsShortDeckFamily))
            {
                foreach (var profile in new ConfigGameTypes().Default().GameTypeProfiles.Where(h => h.GameTypesRange.IsShortDeckFamily))
                {
                    profile.Id = IdHelper.GenerateUniqueShortId(ConfigGameTypes.I.GameTypeProfiles.ToList(h => h.Id));
                    ConfigGameTypes.I.GameTypeProfiles.Add(profile);   
                }
                ConfigGameTypes.I.Save();
            }
        }
    }
}
