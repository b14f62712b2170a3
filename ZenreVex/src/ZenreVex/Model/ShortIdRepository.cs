/*
 * Keeps a two-way map between long ids and short ids, backed by a database table. Load must run
 * first: it reads every row into both dictionaries and sets IsLoaded, and GetShortId throws until
 * then. GetShortId returns an existing mapping, or it takes the lowest free short id, inserts the
 * row, and records the pair in both maps. One lock object guards the map reads and writes in these
 * methods.
 */
using System;
using System.Collections.Generic;
using Common;
using Npgsql;

namespace ZenreVex.Model
{
	/// <summary>
	/// Could be used to short filterIds or filterGroups ids
	/// </summary>
	public class ShortIdRepository
	{
		private bool _isLoaded;

		public Dictionary<int, int> Short_long = new Dictionary<int, int>();
		public Dictionary<int, int> Long_Short = new Dictionary<int, int>();

		/// <summary>
		/// This is an exclusive upper bound. CreateNewShortId tries 1 through MaxPossibleShort - 1,
		/// so the default of 65535 yields ids 1 to 65534.
		/// </summary>
		public int MaxPossibleShort;

		private readonly string _dbTableName;

		private object _syncShortLongIds = new object();
		public bool IsLoaded
		{
			get => _isLoaded;
			set => _isLoaded = value;
		}

		public string FilePath;

		public ShortIdRepository(string dbTableName, int maxPossibleShort = ushort.MaxValue)
		{
			MaxPossibleShort = maxPossibleShort;
			this._dbTableName = dbTableName;
		}

		public virtual int GetShortId(int longId)
		{
			lock (_syncShortLongIds)
			{
				if (!IsLoaded)
				{
					throw new InvalidOperationException("Trying to GetShortId but repository is not loaded");
				}

				int id;
				if (Long_Short.TryGetValue(longId, out id))
				{
					return id;
				}

				id = CreateNewShortId();

				// The insert comes first, so a failing insert leaves no mapping that is not stored.
				Save(longId, id);
				Short_long.Add(id, longId);
				Long_Short.Add(longId, id);
				return id;
			}
		}

		public int GetLongId(int shortId)
		{
			lock (_syncShortLongIds)
			{
				int longId;
				// An unknown short id returns 0, because TryGetValue leaves the default in the out
				// value.
				Short_long.TryGetValue(shortId, out longId);
				return longId;
			}
		}

		public int CreateNewShortId()
		{
			lock (_syncShortLongIds)
			{
				// The scan starts at 1, so 0 is never assigned here. If 1, 2 and 4 are taken, it
				// returns 3. The lock is reentrant, so calling this from GetShortId's lock works.
				for (var i = 1; i < MaxPossibleShort; i++)
				{
					if (!Short_long.ContainsKey(i))
					{
						return i;
					}
				}

				throw new Exception("No more ids " + MaxPossibleShort);
			}
		}

		/// <summary>
		/// This takes no lock itself; GetShortId calls it while holding the lock. The ids are
		/// passed as parameters, while the table name is written into the SQL text.
		/// </summary>
		public void Save(int longId, int shortId)
		{
			$"INSERT INTO {_dbTableName} VALUES(@longId, @shortId)".ExecuteNonQuery(
				new NpgsqlParameter("longId", longId),
				new NpgsqlParameter("shortId", shortId));
		}

		public ShortIdRepository Load()
		{
			lock (_syncShortLongIds)
			{
				var result = $"select long_id, short_id from {_dbTableName}".ExecuteQuery(reader =>
					                             {
						                             return new
						                             {
							                             long_id = Convert.ToInt32(reader[0]),
							                             short_id = Convert.ToInt32(reader[1])
						                             };
					                             });

				// Dictionary.Add throws on a duplicate key. A table with a repeated long or short
				// id makes Load fail, and so does a second Load on the same instance once any row
				// exists.
				foreach (var item in result)
				{
					Short_long.Add(item.short_id, item.long_id);
					Long_Short.Add(item.long_id, item.short_id);
				}

				IsLoaded = true;

				return this;
			}
		}
	}
}
