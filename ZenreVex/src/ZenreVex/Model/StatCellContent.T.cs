/*
 * Binds stat cell content to an entity of type T, found by EntityId. It adds the entity's own
 * filter ids to the ids the base content reports. It also uses the entity's name as its display
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using Placeholders;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public class StatCellContent<T> : StatCellContent, IMultiEntityContainer<T>
		where T : MultiEntity
	{
		public StatCellContent ()
		{
		}

		public StatCellContent (int entityId) : base (entityId)
		{
		}

		public override IEnumerable<int> GetFiltersToImport (HashSet<int> importedItemdsIds)
		{
			if (importedItemdsIds == null)
				throw new ArgumentNullException (nameof (importedItemdsIds));

			var entity = MultyEntityExtensions.FindEntity<T> (EntityId);

			// When the entity reports filters, Union merges its ids with the base ids and drops
			// repeats. Otherwise only the base ids are returned.
			if (entity is IHasFiltersToImport)
			{
				return entity.Cast<IHasFiltersToImport> ()
					.GetFiltersToImport (importedItemdsIds)
					.Union (base.GetFiltersToImport (importedItemdsIds));
			}

			return base.GetFiltersToImport (importedItemdsIds);
		}

		public override string ToString ()
		{
			// If the repository or the entity is missing, the null-conditionals fall through to a
			// label built from the type name and id, such as "Filter, id=5".
			string entityName = ((MultiEntity) Workflow.Get<EntityRepository<T>> ()?.FindById (EntityId))?.Name;

			return entityName ?? $"{typeof (T).Name}, id={EntityId}";
		}
	}
}
