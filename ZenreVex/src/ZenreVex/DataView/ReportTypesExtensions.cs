/*
 * Maps each report type to display strings from the Poker resource class: GetName gives the
 * report's title and GetFirstColumnHeader gives the label for its first column. Both are plain
 * switches that throw NotImplementedException for any type without a case.
 */
using System;

namespace ZenreVex.DataView
{
	using Poker = ZenreVex.Properties.Poker;

	/// <summary>
	/// Extensions for <see cref="ReportTypes"/>
	/// </summary>
	public static class ReportTypesExtensions
	{
		/// <summary>
		/// Used by ReportViewModel to set the report's Name at construction.
		/// </summary>
		public static string GetName(this ReportTypes reportType)
		{
			switch (reportType)
			{
				case ReportTypes.Positions:
					return Poker.Positions;
				case ReportTypes.PositionsFullRing:
					return Poker.PositionsFullRing;
				case ReportTypes.MultiTable:
					return Poker.NumberOfTables;
				case ReportTypes.Rooms:
					return Poker.Rooms;
				// Results and TournamentsResults share one title; only their first column headers
				// differ (GameType versus TournamentType).
				case ReportTypes.Results:
				case ReportTypes.TournamentsResults:
					return Poker.Results;
				case ReportTypes.FishCount:
					return Poker.NumberOfFishes;
				case ReportTypes.StackSizes:
					return Poker.Stacksizes;
				case ReportTypes.Graphs:
					return Poker.Graphs;
				case ReportTypes.BbAmount:
					return Poker.BigBlindSize;
				case ReportTypes.BuyIns:
					return Poker.BuyIns;
				case ReportTypes.LastTournaments:
					return Poker.LastTournaments;
				// A new ReportTypes value needs a case here, or constructing its report view model
				// throws.
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Graphs and LastTournaments have no case here, so asking for their header throws.
		/// </summary>
		public static string GetFirstColumnHeader(this ReportTypes reportType)
		{
			switch (reportType)
			{
				case ReportTypes.Positions:
				case ReportTypes.PositionsFullRing:
					return Poker.Position;
				case ReportTypes.Rooms:
					return Poker.Room;
				case ReportTypes.MultiTable:
					return Poker.NumberOfTables;
				case ReportTypes.Results:
					return Poker.GameType;
				case ReportTypes.FishCount:
					return Poker.NumberOfFishes;
				case ReportTypes.StackSizes:
					return Poker.Stacksize;
				case ReportTypes.BbAmount:
					return Poker.BigBlindSize;
				case ReportTypes.BuyIns:
					return Poker.BuyIn;
				case ReportTypes.TournamentsResults:
					return Poker.TournamentType;
				default:
					throw new NotImplementedException();
			}
		}
	}
}
