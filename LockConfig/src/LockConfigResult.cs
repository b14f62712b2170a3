/*
 * Per-type counts of objects written into the pack by one lock run.
 */
namespace LockConfig
{
    public class LockConfigResult
    {
        public int FiltersLocked;
        public int PopupProfilesLocked;
        public int HudProfilesLocked;
        public int ExpressionStatsLocked;
    }
}
