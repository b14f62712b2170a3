using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's tournament results by tournament id.
    /// </summary>
    [ProtoContract]
    public class PlayerTournamentSummaries
    {
        [ProtoMember(1)]
        public Dictionary<long, PlayerTournamentSummary> Summaries = new Dictionary<long, PlayerTournamentSummary>();

        public int Count => Summaries.Count;

        public PlayerTournamentSummary GetSummary(long tournamentId)
        {
            PlayerTournamentSummary summary;
            return Summaries.TryGetValue(tournamentId, out summary) ? summary : null;
        }

        public List<PlayerTournamentSummary> GetAllSummariesSorted()
        {
            return Summaries.Values.OrderBy(h => h.DateStart).ToList();
        }

        public List<PlayerTournamentSummary> GetAllSummartiesSortedDescending()
        {
            return Summaries.Values.OrderByDescending(h => h.DateStart).ToList();
        }

        /// <summary>
        /// Writes the result of a tournament summary over the stored one, keeping what the hands
        /// gave (hands count, end, rebuys). previousSummary is a copy of the former result when it
        /// also came from a summary, so the caller can take it back out of the winnings.
        /// </summary>
        public void OverwriteSummary(long tournamentId, PlayerTournamentSummaryParseData data, DateTime? startDate,
            out PlayerTournamentSummary previousSummary)
        {
            previousSummary = null;
            var summary = GetSummary(tournamentId);
            if (summary == null)
            {
                summary = new PlayerTournamentSummary { TournamentId = tournamentId };
                Summaries.Add(tournamentId, summary);
            }
            else if (summary.ReceivedDataFromSummary)
            {
                previousSummary = summary.Clone();
            }

            summary.Place = data.Place;
            summary.Prize = (float)data.Prize;
            summary.ReceivedDataFromSummary = true;
            if (startDate.HasValue)
                summary.DateStart = startDate.Value;
        }

        /// <summary>
        /// Merges another player's summaries; a tournament both have keeps this one's result.
        /// </summary>
        public void Add(PlayerTournamentSummaries other)
        {
            foreach (var pair in other.Summaries)
            {
                if (!Summaries.ContainsKey(pair.Key))
                    Summaries.Add(pair.Key, pair.Value.Clone());
            }
        }
    }
}
