/*
 * Parses summaries whose text starts with one of two "Tournament Summary" star banners into a
 * TournamentSummaryParseData for Rooms.Pacific. Parse skips leading blank lines, reads the
 * tournament id from the line after the first non-blank one, then scans every remaining line. A
 * "Buy-In:" line fills currency, buy-in and rake. Each line containing "finished" adds a hero
 * entry and sets the player count. Parse throws InvalidOperationException when the id, place or
 * player count can't be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class PacificSummaryParser : ITournamentSummaryParser
    {
        public bool IsTournamentSummary(string fileName)
        {
            // Matches "summary" in any case anywhere in the name, or a name starting with "TS" in
            // upper case only.
            return fileName.ToLower().Contains("summary") || fileName.StartsWith("TS");
        }

        public bool CanParse(string text)
        {
            return text.Trim().StartsWith("***** Cassava Tournament Summary *****", StringComparison.InvariantCulture)
                   || text.Trim().StartsWith("***** Tournament Summary *****");
        }
        
        public TournamentSummaryParseData Parse(List<string> summaryStrokes)
        {
            var data = new TournamentSummaryParseData { Room = Rooms.Pacific };

            var reader = new StrokesReader(summaryStrokes);
            reader.SkipUntil(h => !string.IsNullOrWhiteSpace(h));

            const string tournamentIdStroke = "Tournament ID:";

            // The banner is the first non-blank line, so Next moves to the id line before the
            // label is skipped.
            data.TournamentId = reader.Next().Skip(tournamentIdStroke.Length).ReadLong()
                ?? throw new InvalidOperationException($"Failed to read tournament id from \"{reader.Current}\"");

            foreach (var item in reader.NextStrokesUntilEnd())
            {
                const string buyInStroke = "Buy-In:";
                if (item.Stroke.StartsWith(buyInStroke))
                {
                    item.Skip(buyInStroke.Length);

                    // A free buy-in sets BuyIn to 0 and leaves Currency and Rake unset.
                    if (item.ContainsNext("Free"))
                    {
                        data.BuyIn = 0;

                        continue;
                    }
                    
                    // Currency, buy-in and rake are read in this order from the same line; without
                    // a currency symbol Currencies.Virtual is used.
                    data.Currency = item.SkipSpaces().ReadCurrencyFromStart() ?? Currencies.Virtual;
                    data.BuyIn = item.SkipSpaces().ReadDouble();
                    data.Rake = item.SkipSpaces().ReadDouble();
                }
                else if (item.Stroke.Contains("finished"))
                {
                    // The last " finished" is used, so in "A finished B finished 3" the nickname
                    // is "A finished B".
                    var finishedIndex = item.Stroke.LastIndexOf(" finished", StringComparison.InvariantCulture);

                    var playerData = new PlayerTournamentSummaryParseData
                    {
                        Nickname = item.Stroke.Substring(0, finishedIndex) 
                                   ?? throw new InvalidOperationException("Parsed nickname is null"),
                        Place = item.SkipTo(finishedIndex + " finished".Length).ReadInt() 
                                ?? throw new InvalidOperationException($"Failed to read player's place from \"{item}\""),
                        IsHero = true
                    };

                    // After the place, the same line gives the player count and then the prize, in
                    // that order.
                    data.TotalPlayers = item.ReadInt() 
                                        ?? throw new InvalidOperationException($"Failed to read total players count from \"{item}\"");
                    playerData.Prize = item.ReadDouble();
                    
                    data.PlayerDatas.Add(playerData);
                }
            }

            return data;
        }

        /// <summary>
        /// Returns null for any input, so this parser supplies no start date.
        /// </summary>
        public DateTime? ParseDateTime(string summaryText)
        {
            return null;
        }
    }
}
