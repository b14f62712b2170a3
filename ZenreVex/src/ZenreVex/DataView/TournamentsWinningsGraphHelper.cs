using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class TournamentsWinningsGraphHelper
    {
        /// <summary>
        /// The running net won over the tournaments in start order, in the given currency.
        /// Tournaments whose buy-in is unknown are left out. With more tournaments than
        /// maxPointsCount, the points are taken at even steps (the last one always).
        /// </summary>
        public static TournamentWinningsGraphViewData GetViewData(List<Tuple<PlayerTournamentSummary, TournamentInfo>> tournaments,
            Currencies currency, out TournamentWinGraphSummary summary, int maxPointsCount = 1000)
        {
            var played = tournaments
                .Where(t => t.Item1 != null && t.Item2 != null && t.Item2.BuyIn != null)
                .OrderBy(t => t.Item1.DateStart)
                .ToList();

            summary = new TournamentWinGraphSummary { TournamentsCount = played.Count, Currency = currency };
            var viewData = new TournamentWinningsGraphViewData { TournamensCount = played.Count };
            if (played.Count == 0)
                return viewData;

            var amounts = new List<double>();
            double netWon = 0;
            foreach (var (tournament, info) in played)
            {
                netWon += tournament.NetWon(info).Value.ConvertCurrencies(info.Currency, currency);
                summary.TotalBuyIns += tournament.TotalMoneyInvested(info).Value.ConvertCurrencies(info.Currency, currency);
                if (tournament.Prize > 0)
                    summary.InTheMoneyCount++;
                amounts.Add(netWon);
            }

            summary.DateStarts = played.First().Item1.DateStart;
            summary.DateEnds = played.Max(t => t.Item1.DateEnd);
            summary.NetWon = netWon.Rounded(2);
            summary.Roi = summary.TotalBuyIns > 0 ? Math.Round(netWon / summary.TotalBuyIns * 100, 2) : 0;

            // The range always holds zero and is widened to whole steps, two steps past each end,
            // as in the cash graph.
            var amountRange = new Range(Math.Min(0, amounts.Min()), Math.Max(0, amounts.Max()));
            var step = WinGraphHelper.GetSmallStep((int)amountRange.Width);
            if (step == 0)
                step = 100;
            amountRange.Right = ((int)(amountRange.Right / step) + 2) * step;
            amountRange.Left = ((int)(amountRange.Left / step) - 2) * step;
            viewData.AmountRange = amountRange;

            viewData.VerticalGridLines = WinGraphHelper.GetHandsGridLines(played.Count);
            viewData.HorizontalGridLines = WinGraphHelper.GetAmountGridLines((int)amountRange.Left, (int)amountRange.Right, currency.ToAmountUnits());

            var grouping = Math.Max(1, (int)Math.Ceiling(played.Count / (double)maxPointsCount));
            viewData.Points.Add(ToPoint(0, 0, played.Count, amountRange));
            for (int i = 0; i < amounts.Count; i++)
            {
                if ((i + 1) % grouping == 0 || i == amounts.Count - 1)
                    viewData.Points.Add(ToPoint(i + 1, amounts[i], played.Count, amountRange));
            }
            return viewData;
        }

        private static Point ToPoint(int tournamentsCount, double amount, int totalCount, Range amountRange)
        {
            return new Point(tournamentsCount / (double)totalCount, (amountRange.Right - amount) / amountRange.Width);
        }
    }
}
