/*
 * Passes its graph points and tourney flag straight to the base win-graph view model and adds no
 * behaviour of its own.
 */
using System.Collections.Generic;

namespace ZenreVex.DataView.Graphs.Controls.TournamentWinningsGraph
{
	public class TournamentChipsWinGraphReportViewModel : WinGraphReportViewModel
	{
		public TournamentChipsWinGraphReportViewModel(List<Placeholders.HandRecord> graphPointDatas, bool isTourneysGraph) : base(graphPointDatas, isTourneysGraph)
		{
		}
	}
}
