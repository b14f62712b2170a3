/*
 * Parses summaries starting "PokerTracker 4 Tournament Summary". These name their own site, so the
 * room comes from the text and IsImportedFromPT4 is set. Header fields are read from fixed line
 * offsets after the first non-blank line, so an extra or missing header line shifts every read
 * after it. The player count line is then found by search. Every later line starting with "Place:"
 * becomes an entry with nickname, place and prize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Parser of summary created in PokerTracker4
    /// </summary>
    public class PokerTrackerSummaryParser : ITournamentSummaryParser
    {
        public bool IsTournamentSummary(string fileName)
        {
            return fileName.ToLower().Contains("summary") || fileName.StartsWith("TS");
        }

        public bool CanParse(string text)
        {
            return text.Trim().StartsWith("PokerTracker 4 Tournament Summary");
        }
        
        public TournamentSummaryParseData Parse(List<string> summaryStrokes)
        {
            var data = new TournamentSummaryParseData { IsImportedFromPT4 = true};
            
            var reader = new StrokesReader(summaryStrokes);
            reader.SkipUntil(h => !string.IsNullOrWhiteSpace(h));
            
            // Enum.Parse is case-sensitive here and throws ArgumentException when the site text
            // matches no Rooms member.
            data.Room = (Rooms)Enum.Parse(typeof(Rooms), reader.Next().SkipAfter("Site:").SkipSpaces().ReadToEnd().Trim());
        
            reader.Skip(2);
            
            data.TournamentId = reader.Current.Skip("Tournament #: ".Length).ReadLong()
                                ?? throw new InvalidOperationException("Failed to read tournament id");
            data.StartDate = reader.Next().Skip("Started: ".Length).ReadDateTime("yyyy/MM/dd H:mm:ss");
            // Two lines are passed to reach the buy-in line, which gives currency and buy-in; the
            // fee comes from the line after it.
            data.Currency = reader.Skip(2).Current.Skip("Buyin: ".Length).ReadCurrencyFromStart() ?? Currencies.Virtual;
            data.BuyIn = reader.Current.ReadDouble();
            data.Rake = reader.Next().Skip("Fee: ".Length).ReadDouble();
            
            // The player count line is found by its prefix rather than by offset, so the lines
            // between the fee and it may vary.
            data.TotalPlayers = reader.SkipUntil(h => h.StartsWith("Players:")).Current.Skip("Players: ".Length).ReadInt()
                                ?? throw new InvalidOperationException("Failed to read total players");

            var readStrokes = reader.NextStrokesUntilEnd().Where(h => h.Stroke.StartsWith("Place:"));
            foreach (var stroke in readStrokes)
            {
                // Fields are read out of order: the nickname up to ", Won", then ReturnOnStart
                // rewinds to read the place, then SkipAfter moves on to the amount after "Won: ".
                var player = new PlayerTournamentSummaryParseData
                {
                    Nickname = stroke.SkipAfter("Player: ").ReadUntil(", Won")
                        ?? throw new InvalidOperationException("Parsed nickname is null"),
                    Place = stroke.ReturnOnStart().Skip("Place: ".Length).ReadInt() 
                            ?? throw new InvalidOperationException($"Failed to read place from {stroke}"),
                    Prize = stroke.SkipAfter("Won: ").ReadDouble()
                };

                data.PlayerDatas.Add(player);
            }

            return data;
        }

        public DateTime? ParseDateTime(string summaryText)
        {
            // Reads from the first "Started: " in the unsplit text, with the same format Parse
            // uses.
            var reader = new StringReader(summaryText);
            reader.SkipAfter("Started: ");
            return reader.ReadDateTime("yyyy/MM/dd H:mm:ss");
        }
    }
}
