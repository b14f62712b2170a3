using ZenreVex.ParseAndProcess.Entities;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Published for each tournament summary the auto import has stored.
    /// </summary>
    public class TournamentSummaryAutoImported : CompositePresentationEvent<TournamentSummaryParseData>
    {
    }
}
