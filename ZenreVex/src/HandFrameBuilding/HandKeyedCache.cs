using System.Collections.Generic;
using System.Linq;
using App.Choices;
using u = HandFrameBuilding.FrameDumpExtra;

namespace HandFrameBuilding;

public class HandKeyedCache
{
	private class CacheEntry
	{
		public TableSettings Hand;

		public u Value;

		public override string ToString()
		{
			return Hand.TableName;
		}
	}

	private readonly List<CacheEntry> entries = new List<CacheEntry>();

	private readonly object syncRoot = new object();

	public u GetValue(TableSettings key)
	{
		lock (syncRoot)
		{
			return FindEntry(key)?.Value;
		}
	}

	public void SetValue(TableSettings key, u value)
	{
		lock (syncRoot)
		{
			CacheEntry entry = FindEntry(key);
			if (entry != null)
			{
				entry.Value = value;
				return;
			}
			// A copy made by n() is stored rather than the caller's object.
			entries.Add(new CacheEntry
			{
				Hand = key.Clone(),
				Value = value
			});
		}
	}

	/// <summary>
	/// The dump last registered for the table settings is kept as the table's current state.
	/// </summary>
	public void RegisterCurrentTable(TableSettings key, FrameDumpExtra frameDump) => SetValue(key, frameDump);

	/// <summary>
	/// The players and stacks of the dump last registered for the table settings; null when none was.
	/// </summary>
	public PlayerCollection GetStackSizes(TableSettings key) => GetValue(key)?.OccupiedSeats;

	private CacheEntry FindEntry(TableSettings key)
	{
		// The lock is re-entrant, so callers already holding it do not deadlock.
		lock (syncRoot)
		{
			// Entries match on the b value alone, so two settings with equal b share one cached
			// value.
			return entries.FirstOrDefault((CacheEntry entry) => entry.Hand.TableName == key.TableName);
		}
	}
}
