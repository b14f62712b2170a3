/*
 * Per-table counter: the first call for a handle returns 1, and each later call for it returns one
 * more.
 */
using System;
using System.Collections.Generic;

namespace ZenreVex.Hud
{
	public class DynamicMessagesIndexManager
	{
		private static readonly Dictionary<IntPtr, int> indexByTable = new Dictionary<IntPtr, int>();

		public static int GetIndexOnTable(IntPtr tableHwnd)
		{
			if (indexByTable.ContainsKey(tableHwnd))
			{
				indexByTable[tableHwnd]++;
				return indexByTable[tableHwnd];
			}

			indexByTable.Add(tableHwnd, 1);
			return 1;
		}
	}
}
