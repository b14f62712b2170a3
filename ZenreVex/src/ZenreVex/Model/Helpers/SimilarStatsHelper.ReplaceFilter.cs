using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using Placeholders;

namespace ZenreVex.Model.Helpers
{
    public partial class SimilarStatsHelper
    {
        /// <summary>
        /// Points every filter container of the HUD and popup profiles that uses one of otherIds at
        /// id, and saves each profile it changed.
        /// </summary>
        private static void ReplaceFilter(int id, HashSet<int> otherIds)
        {
            foreach (var hudProfile in HudProfile.GetAll())
            {
                if (ReplaceFilter(hudProfile.Popup, id, otherIds))
                    hudProfile.SaveEntity();
            }

            foreach (var popupProfile in Workflow.GetOrThrow<EntityRepository<PopupProfile>>().Entities)
            {
                if (ReplaceFilter(popupProfile.Popup, id, otherIds))
                    popupProfile.SaveEntity();
            }
        }

        private static bool ReplaceFilter(Popup popup, int id, HashSet<int> otherIds)
        {
            var changed = false;
            foreach (var container in popup.GetAllFilterContainers())
            {
                if (otherIds.Contains(container.FilterId))
                {
                    container.FilterId = id;
                    changed = true;
                }
            }

            return changed;
        }
    }
}
