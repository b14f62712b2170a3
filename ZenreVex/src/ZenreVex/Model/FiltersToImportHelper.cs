using System.Collections.Generic;
using System.Linq;
using Common;
using Placeholders;
#pragma warning disable 1591

namespace ZenreVex.Model
{
    public class FiltersToImportHelper
    {
        /// <summary>
        /// Collects filter ids from every item of every stat page whose id equals the given one,
        /// across all popup profiles; profiles without a popup are skipped. Evaluation is deferred
        /// until enumerated.
        /// </summary>
        public static IEnumerable<int> GetFiltersToImportFromAssignedPopup(int assignedPopupId, HashSet<int> importedFiltersIds)
        {
            return Workflow.Get<EntityRepository<PopupProfile>>().Entities
                .Select(o => o?.Popup)
                .Where(o => o != null)
                .SelectMany(o => o.StatPages)
                .Where(h => h.Id == assignedPopupId)
                .SelectMany(o => o.Items)
                .SelectMany(o => o.GetFiltersToImport(importedFiltersIds)); 
        }
    }
}
