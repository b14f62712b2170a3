/*
 * One row of a tournament winnings report: a title, the ids of the tournaments it covers, win and
 * place data, and a currency that defaults to dollars. GetReportHandDatas goes through the row's
 * tournament ids and lazily yields the player's tournament hands for each id that pass the
 * optional filter. GetHandsIds maps those hands to their Sequence numbers.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using Placeholders;

namespace ZenreVex.DataView
{
    public class TournamentWinningsRow
    {
        private object _title;
        private List<long> _tounamentsIds;
        private TournamentsWinData _winningsData;
        private TournamentsPlacesData _placesData = new TournamentsPlacesData();
        private Currencies _currency = Currencies.Dollar;

        public object Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public List<long> TounamentsIds
        {
            get { return _tounamentsIds; }
            set { _tounamentsIds = value; }
        }

        public TournamentsWinData WinningsData
        {
            get { return _winningsData; }
            set { _winningsData = value; }
        }

        public TournamentsPlacesData PlacesData
        {
            get { return _placesData; }
            set { _placesData = value; }
        }

        public Currencies Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        public IEnumerable<int> GetHandsIds(PlayerReportData playerReportData, ReportFilter filter)
        {
            // Hands with Sequence 0 are passed to NotEqual(0) for removal. Nothing is read until
            // the caller iterates.
            return GetReportHandDatas(playerReportData, filter).Select(h => h.Sequence).NotEqual(0);
        }
        
        public IEnumerable<HandRecord> GetReportHandDatas(PlayerReportData playerReportData, ReportFilter filter)
        {
            if (playerReportData == null)
                yield break;

            // Hands come out grouped by id, in the order of TounamentsIds, and a repeated id
            // yields its hands again. TounamentsIds must be set before iterating.
            foreach (var id in TounamentsIds)
            {
                foreach (var h in playerReportData.TourneysDatas.Where(h => h.TournamentId == id).ToList())
                {
                    // Only an explicit false skips a hand. A null filter or a null inner filter
                    // gives null, so the hand is kept.
                    if (filter?.ReportHandDataFilter?.Hits(h) == false)
                        continue;

                    yield return h;
                }
            }
        }
    }
}
