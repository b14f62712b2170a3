/*
 * Settings for one lock run, filled by the dialog's view model and read once by
 * LockConfigHelper.LockConfig.
 */
namespace LockConfig
{
    public class LockConfigOptions
    {
        public string PackId;
        public string PackName;
        public double? MaxBb;
        public double? MaxBuyIn;
        public bool HideHudsPopupsInEditor;
        public bool HideFiltersInEditor;
        public bool HideExpressionStatsInEditor => HideFiltersInEditor;
        public bool HideDisplayOptionsInHudEditor;
        public bool HideAutoDescriptions;
        public bool RemoveIfNotPurchased;
    }
}
