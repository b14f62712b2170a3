/*
 * Imports poker hand histories into the database from the configured folders, a given directory or
 * the side tracker service, and archives the source files. Files are filtered by age and by
 * temp-data path, then parsed lazily into light results. A file is marked imported only after its
 * hands have been enumerated. ImportNewHands writes each new hand to a copy-in chunk, updates
 * player base stats, builds the hand and publishes an event. After the loop it widens the stored
 * date range and flushes stats and tournament info.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Common.CompositeEvents;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;
using HandModels;

namespace ZenreVex.Import
{
	public class AutoImportHelper
	{
		/// <summary>
		/// Game numbers handled in this process, shared by every instance and keyed by game number
		/// only, not room.
		/// </summary>
		public static HashSet<long> AutoImportedHands = new HashSet<long>();
		public static bool IsAtLeastOneHandAutoImported = false;

		static AutoImportHelper()
		{
			// Any change to the auto-import config resets the flag, while the game-number set
			// keeps its contents.
			Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigAutoImport>>().Subscribe(x => IsAtLeastOneHandAutoImported = false);
		}

		public int ImportFreshHandsFromFolders(TimeSpan freshFilesMaxAge)
		{
			// Everything here is lazy: a file is parsed, and later marked imported, only as
			// ImportNewHands pulls its hands.
			return ImportNewHands(GetHandsToImport(GetFreshFilesToAutoImport(freshFilesMaxAge)));
		}

		public int ImportNewHandsFromSideTracker()
		{
			// Hands that fail light parsing are dropped by NotNull before import.
			return ImportNewHands((from h in ConfigAutoImport.I.SideTrackerService.Value.GetNewHands()
			                       select ParseLightHelper.ParseLightOrCatch(h)).NotNull());
		}

		public int ImportNewHands(string directory)
		{
			// A missing directory returns 0 without touching the database.
			return Directory.Exists(directory)
				       ? ImportNewHands(GetHandsToImportFromDirectory(directory))
				       : 0;
		}

		public int ImportNewHands(IEnumerable<HandLightParseResult> handsLight)
		{
			PsdCache psdCache = Workflow.Get<PsdCache>();
			var matlab = new HandBatchWriter(psdCache);
			// The stored hand count seeds new ids: with 100 hands stored, three new hands get ids
			// 101, 102 and 103.
			int parsedCorrectCount = 0, parsedHandsCount = DatabaseService.GetHandsCount();
			// Hands imported here are built at once. When every stored hand was built before, the
			// last built hand moves past the new ones, so the build-stats run does not count them again.
			bool wereAllHandsBuilt = DatabaseService.GetIntValue(DatabaseService.HhIdOfLastBuiltHandKey) >= parsedHandsCount;
			// These sentinels stay unchanged when no hand has a date, and the checks after the
			// loop rely on that.
			DateTime minDatePlayed = DateTime.MaxValue, maxDatePlayed = DateTime.MinValue;

			// The chunk is tagged with the current import number and is disposed when the loop
			// ends, before the post-loop updates.
			using (var handLightsSaveChunk = new SaveHandLightServiceCopyIn(DatabaseService.GetIntValue(DatabaseService.ImportNumberKey)))
			{
				// The in-memory set is checked first, so hands already seen in this run skip the
				// database lookup.
				foreach (var handParseLight in handsLight.NotNull().Where(h => !AutoImportedHands.Contains(h.GameNumber) && !DatabaseService.DatabaseContainsHand(h.GameNumber, h.Room)))
				{
					try
					{
						// Stopping on shutdown still runs the flushes after the loop.
						if (ApplicationHelper.IsShuttingDown)
							break;
						IsAtLeastOneHandAutoImported = true;
						// The game number is recorded before processing, so a hand that throws
						// later is not retried in this process.
						AutoImportedHands.Add(handParseLight.GameNumber);
						handLightsSaveChunk.Write(handParseLight);
						// A null DatePlayed makes both lifted comparisons false, so such hands
						// leave the range unchanged.
						if (handParseLight.DatePlayed < minDatePlayed)
							minDatePlayed = handParseLight.DatePlayed ?? DateTime.Now;
						if (handParseLight.DatePlayed > maxDatePlayed)
							maxDatePlayed = handParseLight.DatePlayed ?? DateTime.Now;
						// The id is counted before the record is built, so a hand whose record
						// comes back null still uses up an id.
						parsedHandsCount++;
						handParseLight.PlayersParseData.ForEach(x =>
						                                        {
							                                        _baseStatsRepository.UpdateBaseStats(x, handParseLight.Room);
							                                        // After a player's base stats change, the cache
							                                        // entry for that nickname and room is removed.
							                                        _regHelper.Cast<RegHelper>()?.RemoveFromCache(x.Nickname.ToNicknameRoom(handParseLight.Room));
						                                        });
						LogSessions.AutoImport.LogString(Level.Verbose, "Auto imported hh", handParseLight.HH.ToString());
						LogSessions.AutoImport.IncCounter("Autoimoprted hhs");


						HandRecord handEntry = HandRecord.Create(handParseLight.HH, null, null, handParseLight.Room);
						if (handEntry != null)
						{
							handEntry.HandId = parsedHandsCount;
							LogSessions.AutoImport.LogMessage("Entry1 #" + handEntry.GameNumber);

							// Built stats are queued in the writer and only written by FlushQueue
							// after the loop.
							matlab.Calc(handEntry, true, true);
							UnbuiltHandsProvider.IncreamentBuiltHandsCount();
							LogSessions.AutoImport.IncCounter("Autoimported hands");
							Workflow.EventAggregator.GetEvent<HandAutoImported>().Publish(handEntry);
							parsedCorrectCount++;
						}
					}
					catch (Exception ex) when (ex is HandProcessingException || ex is HandParsingException)
					{
					}
					catch (Exception ex) when (!(ex is DataFatalException))
					{
						// Parsing and processing exceptions are dropped silently. Other exceptions
						// are logged and the loop goes on. A DataFatalException escapes and skips
						// every step after the loop.
						LogSessions.AutoImport.LogExceptionUnique("in AutoImportHelper.ImportNewHands()", ex, level:Level.Warning);
					}
				}
			}

			// The marker moves only when at least one hand was built.
			if (wereAllHandsBuilt && parsedCorrectCount > 0)
				DatabaseService.SetValue(DatabaseService.HhIdOfLastBuiltHandKey, parsedHandsCount);
			matlab.FlushQueue();
			// The stored date range is only ever widened outward.
			if (maxDatePlayed != DateTime.MinValue && DatabaseService.MaxDatePlayed < maxDatePlayed)
				DatabaseService.MaxDatePlayed = maxDatePlayed;
			if (minDatePlayed != DateTime.MaxValue && DatabaseService.MinDatePlayed > minDatePlayed)
				DatabaseService.MinDatePlayed = minDatePlayed;
			_baseStatsRepository.FlushChanges();
			Workflow.Get<TournamentInfoRepository>().Save();
			return parsedCorrectCount;
		}

		/// <summary>
		/// Returns the parsed summary even when it is a duplicate and nothing is saved, and returns
		/// null when parsing fails.
		/// </summary>
		public TournamentSummaryParseData ImportTournamentSummary(string filePath)
		{
			var rawData = File.ReadAllText(filePath);
			TournamentSummaryParseData tournamentSummary = TournamentSummaryParseHelper.ParseOrCatch(rawData);
			if (tournamentSummary != null && !new TournamentSummaryDuplicatesService().IsImported(tournamentSummary.TournamentId, tournamentSummary.Room))
			{
				using (var summariesSaveChunk = new SaveTournamentSummaryCopyIn(DatabaseService.GetIntValue(DatabaseService.ImportNumberKey)))
				{
					summariesSaveChunk.Write(new TournamentSummarySaveData(tournamentSummary, rawData));
				}

				Workflow.Get<UnbuiltTournamentSummariesProvider>().IncrementSummariesCount();
				TournamentSummariesImportHelper.ImportSingleSummary(tournamentSummary);
				Workflow.EventAggregator.GetEvent<TournamentSummaryAutoImported>().Publish(tournamentSummary);
			}

			return tournamentSummary;
		}

		/// <summary>
		/// Recursively archives every file in each configured folder, but only when archiving is on
		/// and side tracker import is off or has no service.
		/// </summary>
		public void Arhive()
		{
			if (!ConfigAutoImport.I.EnableImportFromSideTracker || ConfigAutoImport.I.SideTrackerService == null)
			{
				if (ConfigAutoImport.I.EnableArchive)
				{
					// Distinct drops repeated folder paths, so a listed folder is not archived
					// twice.
					ConfigAutoImport.I.AutoImportFolders.Where(Directory.Exists).Distinct().SelectMany(h => Directory.GetFiles(h, "*", SearchOption.AllDirectories)).ForEach(h => new ArchiveService().ArchiveFile(h, ConfigAutoImport.I.ArchiveDirectory, null, toLog: false));
				}
			}
		}

		public void ArchiveFile(string file, FileStream fs, bool toLog = true)
		{
			// Same gate as Arhive; the open stream is passed through to the archive service.
			if (!ConfigAutoImport.I.EnableImportFromSideTracker || ConfigAutoImport.I.SideTrackerService == null)
			{
				if (ConfigAutoImport.I.EnableArchive)
				{
					new ArchiveService().ArchiveFile(file, ConfigAutoImport.I.ArchiveDirectory, fs, toLog);
				}
			}
		}

		public IEnumerable<string> GetFilesToAutoImport()
		{
			// Configured folders that do not exist are skipped.
			return ConfigAutoImport.I.AutoImportFolders.Where(Directory.Exists).SelectMany(HandsFromFilesProvider.GetHhFilesExcludingTempData);
		}

		public IEnumerable<string> GetOldFilesToArchive(TimeSpan? minAge)
		{
			DateTime now = DateTime.Now;
			foreach (string filePath in GetFilesToAutoImport())
			{
				var fileInfo = new FileInfo(filePath);
				TimeSpan fileAge = now - fileInfo.LastWriteTime;
				// With minAge one day, a file last written two days ago is yielded. A null minAge
				// makes the comparison false, so nothing is yielded.
				if (fileAge >= minAge)
					yield return filePath;
			}
		}

		public IEnumerable<string> GetFreshFilesToAutoImport(TimeSpan? maxPeriod)
		{
			DateTime now = DateTime.Now;
			foreach (string filePath in GetFilesToAutoImport())
			{
				var fileInfo = new FileInfo(filePath);
				TimeSpan fileAge = now - fileInfo.LastWriteTime;
				// A file exactly maxPeriod old goes to the old list, not here. A null maxPeriod
				// yields nothing.
				if (fileAge < maxPeriod)
					yield return filePath;
			}
		}

		private IEnumerable<HandLightParseResult> GetHandsToImportFromDirectory(string directory)
		{
			return GetHandsToImport(HandsFromFilesProvider.GetHhFilesExcludingTempData(directory));
		}

		public IEnumerable<HandLightParseResult> GetHandsToImport(IEnumerable<string> files)
		{
			return files.SelectMany(GetHandsToImportFromFile);
		}

		/// <summary>
		/// The file is marked only after the caller has enumerated all of its hands. A file with no
		/// hands, or one whose enumeration stops early, stays unmarked and is parsed again next
		/// time.
		/// </summary>
		public IEnumerable<HandLightParseResult> GetHandsToImportFromFile(string file)
		{
			if (!IsFileContainsTempData(file) && !ImportedFilesService.IsFileImportedOrCatch(file, false))
			{
				var marker = false;
				foreach (HandLightParseResult hs in HandsFromFilesProvider.GetHandsLightFromFile(file))
				{
					yield return hs;
					marker = true;
				}

				if (marker)
					ImportedFilesService.MarkFileAsImported(file);
			}
		}

		public static bool IsFileContainsTempData(string file)
		{
			// A plain case-sensitive substring match on backslash-separated segments.
			return file.Contains("\\History\\TempData\\");
		}

		/// <summary>
		/// These services are resolved from Workflow when each instance is constructed.
		/// </summary>
		private readonly IRegHelper _regHelper = Workflow.Get<IRegHelper>();
		private readonly PlayersBaseStatsRepository _baseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
		private readonly PsdCache _psdCache = Workflow.Get<PsdCache>();
	}
}
