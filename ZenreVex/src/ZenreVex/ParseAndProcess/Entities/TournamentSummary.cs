/*
 * Holds tournament summary data: an obsolete light record with id, room, optional start date and
 * raw text, and a save record pairing parsed summary data with its source text.
 */
using System;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Entities
{
    [Obsolete]
    public class TournamentSummaryLightParseData
    {
        private long tournamentId;
        private Rooms room;
        private DateTime? dateStarted;
        private string summaryText;
        
        public long TournamentId
        {
            get { return tournamentId; }
            set { tournamentId = value; }
        }
        
        public Rooms Room
        {
            get { return room; }
            set { room = value; }
        }
        
        public DateTime? DateStarted
        {
            get { return dateStarted; }
            set { dateStarted = value; }
        }
        
        public string SummaryText
        {
            get { return summaryText; }
            set { summaryText = value; }
        }
    }

    /// <summary>
    /// Pairs the parsed summary with the text it came from. The parameterless constructor leaves
    /// both fields null.
    /// </summary>
    public class TournamentSummarySaveData
    {
        public TournamentSummaryParseData ParseData;
        public string SummaryText;

        public TournamentSummarySaveData(TournamentSummaryParseData parsedData, string summaryText)
        {
            this.SummaryText = summaryText;
            this.ParseData = parsedData;
        }

        public TournamentSummarySaveData()
        {
        }
    }
}
