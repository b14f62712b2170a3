using ZenreVex.ParseAndProcess;

namespace App.Choices
{
    /// <summary>
    /// The tournament details of a live hand, read from its table title (the buy-in); kept as the
    /// hand's parsed tournament info.
    /// </summary>
    public class HandTournamentInfo : TournamentInfoParsed
    {
    }
}
