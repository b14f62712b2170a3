using System.Collections.Generic;
using System.Linq;
#pragma warning disable 1591

namespace ZenreVex.Model
{
    public class FiltersToImportHelper
    {
        /// <summary>
        /// Collects filter ids from every item of every stat page whose id equals the given one,
        /// across all popup packs; profiles without a popup are skipped. Evaluation is deferred
        /// until enumerated.
        /// </summary>
        public static IEnumerable<int> GetFiltersToImportFromAssignedPopup(int assignedPopupId, HashSet<int> importedFiltersIds)
        {
            return Repositories.Instance.PopupPacks.Get().SelectMany(o => o.Items)
                .Select(o => o.PopupProfile?.Popup)
                .Where(o => o != null)
                .SelectMany(o => o.StatPages)
                .Where(h => h.Id == assignedPopupId)
                .SelectMany(o => o.Items)
                .SelectMany(o => o.GetFiltersToImport(importedFiltersIds)); 
        }
    }
}
