/*
 * Keeps an in-memory set of tournament ids whose summaries count as processed, filled from the
 * database and checked during import. Load queries ids up to a stored maximum summary id or
 * matching the current import number, then signals a wait handle for WaitUntilLoaded callers. A
 * manual-import event starts Load on a worker thread, and a statistics-cleared event empties the
 * set. Every member that touches the set takes one lock, and IsSummaryBuilt loads lazily if no
 * load has finished or is running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Import;
using Npgsql;

namespace ZenreVex.Database
{
	public class ProcessedSummariesProvider : IDisposable
	{
		private bool _isLoaded;
		private bool _isLoading;

		private HashSet<long> _processedSummaries = new HashSet<long>();
		private readonly ManualResetEvent _loadedWaitHandle = new ManualResetEvent(false);

		private bool _isDisposed;
		private readonly object _locker = new object();

		public ProcessedSummariesProvider()
		{
			EventAggregator.GetEvent<ManualImportStarted>().Subscribe(h => Task.Run(() => Load()));
			EventAggregator.GetEvent<StatisticsCleared>().Subscribe(h => ClearProcessedSummaries());
		}

		public virtual bool IsSummaryBuilt(long tournamentId)
		{
			lock (_locker)
			{
				// Load takes the same lock again, which works because Monitor locks are reentrant.
				if (!_isLoaded && !_isLoading)
				{
					Load();
				}

				return _processedSummaries.Contains(tournamentId);
			}
		}

		public void HandleSummaryAutoimported(long tournamentId)
		{
			lock (_locker)
			{
				_processedSummaries.Add(tournamentId);
			}
		}

		public void WaitUntilLoaded()
		{
			_loadedWaitHandle.WaitOne();
		}

		public void Load()
		{
			lock (_locker)
			{
				_isLoading = true;

				_isLoaded = false;

				LogSessions.Import.EnterMethod(nameof(ProcessedSummariesProvider) + "." + nameof(Load));
				Stopwatch sw = Stopwatch.StartNew();

				// If the query throws, the exception leaves before Set, so the handle stays reset.
				_loadedWaitHandle.Reset();

				try
				{
					// UnionWith merges instead of replacing, so ids added earlier are kept: set
					// {5} plus query rows 5 and 7 gives {5, 7}.
					_processedSummaries.UnionWith(
						("select tournament_id from tournament_summaries where id <= " + Convert.ToInt64(DatabaseService.GetValue(DatabaseService.MaxImportedSummaryIdKey)) +
						" or last_import_nmb = " + Convert.ToInt64(DatabaseService.GetValue(DatabaseService.ImportNumberKey)))
						.ExecuteQuery(dataReader => (long)dataReader[0])
						.ToHashSet());
					_isLoaded = true;
				}
				finally
				{
					_isLoading = false;
				}
				_loadedWaitHandle.Set();

				sw.Stop();
				LogSessions.Import.LeaveMethod(nameof(ProcessedSummariesProvider) + "." + nameof(Load) + $": loaded {_processedSummaries.Count} summaries for {sw.Elapsed}");
			}
		}

		private void ClearProcessedSummaries()
		{
			lock (_locker)
			{
				_processedSummaries.Clear();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && !_isDisposed)
			{
				_loadedWaitHandle.Dispose();
				_isDisposed = true;
			}
		}
	}
}
