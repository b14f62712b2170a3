/*
 * Shortcuts that turn an id into an entity through the EntityRepository<T> resolved from Workflow,
 * save entities, and build their names, file names and paths. Filters go through a lazily resolved
 * repository instead of a lookup on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.Common
{
    public static class MultyEntityExtensions
    {
        /// <summary>
        /// True only when FindById returns a non-null entity for this id.
        /// </summary>
        public static bool IsValidEntityId<T>(this int id) where T : MultiEntity
        {
            return Workflow.GetOrThrow<EntityRepository<T>>().FindById(id) != null;
        }

        public static T GetEntityOrThrow<T>(this int id) where T : MultiEntity
        {
            return Workflow.GetOrThrow<EntityRepository<T>>().GetById(id);
        }

        /// <summary>
        /// Unlike FindEntity, a failed lookup throws an InvalidOperationException that names the
        /// type and the id.
        /// </summary>
        public static T GetEntity<T>(this int id) where T : MultiEntity
        {
            var res = Workflow.GetOrThrow<EntityRepository<T>>().FindById(id);
            if (res == null)
            {
                throw new InvalidOperationException(string.Format("Can't find {0} with id = {1}", typeof (T), id));
            }

            return res;
        }

        public static T FindEntity<T>(this int id) where T : MultiEntity
        {
            return Workflow.Get<EntityRepository<T>>().FindById(id);
        }

        /// <summary>
        /// Reads from FiltersRep, so the filter repository is resolved on the first call and reused
        /// afterwards.
        /// </summary>
        public static Filter GetFilter(this int id)
        {
            return FiltersRep.Value.FindById(id);
        }

        public static T SaveEntity<T>(this T obj) where T : MultiEntity
        {
            Workflow.Get<EntityRepository<T>>().Save(obj);
            return obj;
        }

        /// <summary>
        /// The entity's own name made unique among the saved entities of its type ("name 2", ...),
        /// as the editors' Clone commands name the copy.
        /// </summary>
        public static string CreateCloneName<T>(this T entity) where T : MultiEntity
        {
            var names = Workflow.Get<EntityRepository<T>>().Entities.Select(x => x.Name).ToList();
            return UniqueNameHelper.CreateNewName(entity.Name, names);
        }

        public static string GetEntityTypeName<T>(this T obj)
            where T : MultiEntity
        {
            return "not implemented";
        }

        /// <summary>
        /// Select is deferred, so every enumeration repeats the lookups against the repository as
        /// it is at that moment.
        /// </summary>
        public static IEnumerable<Filter> GetFilters(this IEnumerable<int> en)
        {
            return en.Select(GetFilter);
        }

        /// <summary>
        /// Deferred like GetFilters; each id goes through FindEntity when the sequence is
        /// enumerated.
        /// </summary>
        public static IEnumerable<T> GetEntities<T>(this IEnumerable<int> ids) where T : MultiEntity
        {
            return ids.Select(FindEntity<T>);
        }

        /// <summary>
        /// An explicit name overrides the entity's own, and locked entities get the locked
        /// extension for T.
        /// </summary>
        public static string GetFileName<T>(this T entity, string name = null)
            where T : MultiEntity
        {
            return SavingByNameIdService.GetFileName(name ?? entity.Name, entity.Id,
                entity.IsLocked ? PathsProvider.GetExtensionLocked<T>() : PathsProvider.GetExtension<T>());
        }

        /// <summary>
        /// Combines the absolute directory for T with the entity's name, id and extension.
        /// </summary>
        public static string GetFilePath<T>(this T entity)
            where T : MultiEntity
        {
            return SavingByNameIdService.GetPath(PathsProvider.GetAbsoluteDir<T>(), entity.Name, entity.Id,
                PathsProvider.GetExtension<T>());
        }

        /// <summary>
        /// Lazy runs its factory on the first Value, so the Filter repository must already be
        /// registered with Workflow by then. In the default thread-safe mode, a failure on that
        /// first call is cached and rethrown on every later access.
        /// </summary>
        public static Lazy<EntityRepository<Filter>> FiltersRep =
            new Lazy<EntityRepository<Filter>>(Workflow.GetOrThrow<EntityRepository<Filter>>);
    }
}
