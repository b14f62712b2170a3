/*
 * Stores marked hands as text files, one per hand, at MarkedHandsDir\room\GameNumber.txt, and
 * keeps an in-memory set of marked game numbers for IsHandMarked. Load fills the set from the
 * existing file names. Mark and Unmark write or delete the file, update the set and publish
 * HandMarked or HandUnmarked, all under one lock. Hands that arrive through HandLabelAdded events
 * are marked automatically.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Common;
using static Common.Workflow;
using ZenreVex.Import;
using ZenreVex.MarkedHands;
using ZenreVex.Model;
using ZenreVex.Poker;
using HandModels;

namespace ZenreVex.Database
{
	public class MarkedHandsProvider : IMarkedHandsProvider
	{
		private readonly object _lockObject = new object();
		/// <summary>
		/// Keys are game numbers alone, so equal numbers from two rooms share one entry.
		/// </summary>
		private readonly HashSet<long> _markedIds = new HashSet<long>();

		public MarkedHandsProvider()
		{
			EventAggregator.GetEvent<HandLabelAdded>().Subscribe(handLabelAdded);
		}

		/// <summary>
		/// Call Load once before relying on IsHandMarked; it returns this so it can be chained
		/// after construction.
		/// </summary>
		public MarkedHandsProvider Load()
		{
			if (Directory.Exists(PathsProvider.MarkedHandsDir))
			{
				Directory
					.GetFiles(PathsProvider.MarkedHandsDir, "*", SearchOption.AllDirectories)
					.ForEach(h => addToCache(h));
			}

			return this;
		}

		public IEnumerable<HandRecord> GetMarkedHands()
		{
			lock(_lockObject)
			{
				if (Directory.Exists(PathsProvider.MarkedHandsDir))
				{
					var hands = HandsFromFilesProvider.GetHandsFromDirectory(PathsProvider.MarkedHandsDir)
							.NotNull()
							.ToList();

					// The sort key is each hand's age, DateTime.Now minus DatePlayed.
					hands.SortBy(h => (DateTime.Now - h.DatePlayed) as IComparable);

					return hands;
				}

				return Enumerable.Empty<HandRecord>();
			}
		}

		public void Unmark(HandRecord hand)
		{
			lock (_lockObject)
			{
				FileHelper.RemoveIfExists(getPath(hand.GameNumber, hand.GetRoom()));
				EventAggregator.GetEvent<HandUnmarked>().Publish(hand);
				_markedIds.Remove(hand.GameNumber);

			}
		}

		private string getPath(long id, Rooms room)
		{
			return getPath(room) + "\\" + id + ".txt";
		}

		private string getPath(Rooms room)
		{
			return PathsProvider.MarkedHandsDir + "\\" + room;
		}

		public void Mark(HandRecord hand)
		{
			if (hand == null)
				throw new ArgumentNullException("hand");

			lock (_lockObject)
			{
				// The room folder is created first so WriteAllText has a directory; marking the
				// same hand again overwrites its file.
				getPath(hand.GetRoom()).CreateIfNotExists();
				File.WriteAllText(getPath(hand.GameNumber, hand.GetRoom()), hand._handHistory);
				EventAggregator.GetEvent<HandMarked>().Publish(hand);
				_markedIds.Add(hand.GameNumber);
			}
		}

		public bool IsHandMarked(HandRecord hand)
		{
			// The answer comes from the cache only, that is, from files seen by Load plus Mark and
			// Unmark calls on this instance.
			return _markedIds.Contains(hand.GameNumber);
		}

		private void handLabelAdded(RemarkedHand remarkedHand)
		{
			var hand = HandRecord.Create(remarkedHand.HandHistory);

			// Histories that HandRecord.Create cannot turn into a hand are ignored.
			if (hand != null)
			{
				Mark(hand);
			}
		}

		private void addToCache(string filepath)
		{
			long id = 0;
			// Only names that parse as a long once ".txt" is removed are cached; e.g. "12345.txt"
			// adds 12345, and other files are skipped.
			if (long.TryParse(new FileInfo(filepath).Name.Remove(".txt"), out id))
			{
				_markedIds.Add(id);
			}
		}
	}
}
