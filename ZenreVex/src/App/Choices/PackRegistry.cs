/*
 * Holds four fixed 16-byte tables and builds the list of distinct, non-empty pack ids used by the
 * loaded HUD profiles, popup profiles and filters, reading each from its registered repository.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using Placeholders;
using ZenreVex.Common;
using ZenreVex.Model;

namespace App.Choices
{
    public class PackRegistry
    {
        public static readonly byte[] PrimaryTable = { 255, 255, 238, 4, 162, 166, 7, 8, 25, 162, 17, 18, 101, 20, 21, 22 };
        public static readonly byte[] SecondaryTable = { 255, 238, 255, 4, 165, 166, 7, 238, 9, 17, 17, 18, 83, 20, 21, 22 };
        public static readonly byte[] TertiaryTable = { 255, 255, 238, 4, 18, 6, 7, 8, 25, 162, 17, 18, 101, 20, 21, 22 };
        public static readonly byte[] QuaternaryTable = { 255, 238, 255, 4, 5, 6, 7, 238, 9, 17, 17, 18, 83, 20, 21, 22 };

        /// <summary>
        /// Set by A() at startup.
        /// </summary>
        public static List<string> PackNames;

        /// <summary>
        /// Collects the ids of the packs whose HUDs, popups and filters are loaded, once the
        /// model repositories are registered.
        /// </summary>
        public static void A()
        {
            // The three lists are concatenated before Distinct, so an id used by several entity
            // kinds is listed once.
            PackNames = UsedPackIds<HudProfile>()
                .Concat(UsedPackIds<PopupProfile>())
                .Concat(UsedPackIds<Filter>())
                .Distinct()
                .ToList();
        }

        private static IEnumerable<string> UsedPackIds<T>() where T : MultiEntity
        {
            var repository = Workflow.Get<EntityRepository<T>>();
            // A repository that is not registered, or has no entity list yet, adds nothing instead
            // of throwing.
            if (repository?.Entities == null)
                return Enumerable.Empty<string>();
            // ToList copies the ids while the repository lock is held, so later enumeration never
            // touches the live collection.
            lock (repository.SyncLock)
                return repository.Entities.Select(e => e.PackId).Where(id => !string.IsNullOrEmpty(id)).ToList();
        }
    }
}
