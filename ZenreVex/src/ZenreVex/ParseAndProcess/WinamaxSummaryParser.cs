/*
 * Parses summaries starting "Winamax Poker - Tournament summary" for Rooms.Winamax. These carry
 * only the hero's own result, so exactly one hero entry is produced. The id comes from the first
 * line. The nickname, the buy-in line and the registered player count come from the three lines
 * after the first non-blank one. Start time, place and winnings come from later lines that begin
 * with the matching phrases. A place line that can't be read throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class WinamaxSummaryParser : ITournamentSummaryParser
    {
        public bool IsTournamentSummary(string fileName)
        {
            return fileName.ToLower().Contains("summary") || fileName.StartsWith("TS");
        }

        public bool CanParse(string text)
        {
            return text.Trim().StartsWith("Winamax Poker - Tournament summary");
        }

        public TournamentSummaryParseData Parse(List<string> summaryStrokes)
        {
            var data = new TournamentSummaryParseData { Room = Rooms.Winamax };
            
            // Reads summaryStrokes[0] directly, so the header must be the very first line. The id
            // is the integer after the first colon that follows the header text.
            data.TournamentId = new StringReader(summaryStrokes[0])
                                    .Skip("Winamax Poker - Tournament summary".Length)
                                    .SkipAfter(":").SkipSpaces().ReadInt()
                                ?? throw new InvalidOperationException("Failed to read tournament id");
            
            // This separate reader skips blank lines, unlike the id read above, so header
            // positions below count from the first non-blank line.
            var reader = new StrokesReader(summaryStrokes);
            reader.SkipUntil(h => !string.IsNullOrWhiteSpace(h));

            var playerData = new PlayerTournamentSummaryParseData
            {
                Nickname = reader.Next().Skip("Player: ".Length).ReadToEnd().Trim()
                    ?? throw new InvalidOperationException("Failed to read nickname"),
                IsHero = true
            };

            // Buy-in, currency and rake are read in this order from one line, starting after its
            // first colon.
            data.BuyIn = reader.Next().SkipAfter(":").ReadDouble();
            
            data.Currency = reader.Current.ReadCurrencyFromStart() ?? Currencies.Virtual;
            data.Rake = reader.Current.ReadDouble();
            
            data.TotalPlayers = reader.Next().SkipAfter(":").ReadInt()
                                ?? throw new InvalidOperationException($"Can't read registered players count from \"{reader.Current}\"");

            // Later lines may come in any order. A repeated line overwrites the earlier value, and
            // a missing line leaves its field unset.
            foreach (var item in reader.NextStrokesUntilEnd())
            {
                if (item.Stroke.StartsWith("Tournament started "))
                    data.StartDate = item.Skip("Tournament started ".Length).ReadDateTime("yyyy/MM/dd H:mm:ss");

                else if (item.Stroke.StartsWith("You finished in"))
                    playerData.Place = item.Skip("You finished in ".Length).ReadInt() 
                                       ?? throw new InvalidOperationException($"Failed to read players place form \"{item}\" ");

                else if (item.Stroke.StartsWith("You won "))
                    playerData.Prize = item.Skip("You won ".Length).ReadDouble();
            }
            
            
            data.PlayerDatas.Add(playerData);
            return data;
        }

        public DateTime? ParseDateTime(string summaryText)
        {
            // Reads from the first "Tournament started " in the unsplit text, with the same format
            // Parse uses.
            var reader = new StringReader(summaryText);
            reader.SkipAfter("Tournament started ");
            return reader.ReadDateTime("yyyy/MM/dd H:mm:ss");
        }
    }
}
