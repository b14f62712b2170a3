/*
 * Creates an empty repository at the root folder's full path with T's file extension, then adds
 * the entity of each MultiEntityTreeItem returned by GetAllChildren; other children are skipped.
 */
using System;
using System.Linq;
using Placeholders;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	public class RepositoryLoadHelper
	{
		public static EntityRepository<T> LoadRepositoryFromRootFolder<T>(MultiEntityRootFolder<T> rootFolder)
			where T : MultiEntity
		{
			var result = new EntityRepository<T>(new SaveLoadObjectProto(), rootFolder.GetFullPath(), PathsProvider.GetExtension<T>(), PathsProvider.BinDirectory, Array.Empty<T>());
			rootFolder.GetAllChildren().OfType<MultiEntityTreeItem<T>>().ForEach(x => result.Add(x.Entity));
			return result;
		}
	}
}
