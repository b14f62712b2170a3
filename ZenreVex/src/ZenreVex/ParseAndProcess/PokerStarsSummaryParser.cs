/*
 * Parses summaries starting "PokerStars Tournament" whose header fields sit at fixed line
 * positions: id, an optional satellite line, buy-in, player count, two more lines, an optional
 * target-tournament line, then the start time. From the row starting "1:", each trimmed line is
 * either the hero's "You finished in" line or a finishing row with place, nickname, optional
 * entries count and prize. In satellites, rows ending with ")" are treated as winners paid the
 * target tournament's buy-in. ParseDateTime reads only the start time from unsplit text.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class PokerStarsSummaryParser : ITournamentSummaryParser
    {
        public bool IsTournamentSummary(string fileName)
        {
            return fileName.ToLower().Contains("summary") || fileName.StartsWith("TS");
        }

        public bool CanParse(string text)
        {
            return text.Trim().StartsWith("PokerStars Tournament");
        }

        public TournamentSummaryParseData Parse(List<string> hhStokes)
        {
            var data = new TournamentSummaryParseData { Room = Rooms.PokerStars };

            var reader = new StrokesReader(hhStokes);
            reader.SkipUntil(h => !string.IsNullOrWhiteSpace(h));

            data.TournamentId = reader.Current.Skip("PokerStars Tournament #".Length).ReadLongFromCurrent()
                ?? throw new InvalidOperationException($"Can't read tournament id from {reader.Current}");

            reader.Next();
        
            // The satellite line is optional, so this extra Next shifts every later header read by
            // one line.
            if (reader.CurrentStroke.Contains("Satellite"))
            {
                data.IsSatellite = true;
                reader.Next();
            }
            
            // Rupee amounts written as "Rs." plus a non-breaking space become ₹ in every line
            // before the currency is read.
            if (reader.Current.ContainsNext("Rs.\u00A0"))
                reader.ReplaceInEachStroke("Rs.\u00A0", "₹");
        
            data.Currency = reader.Current.Skip("Buy-In: ".Length).ReadCurrencyFromStart() ?? Currencies.Virtual;
            data.BuyIn = reader.Current.ReadDouble();
            data.Rake = reader.Current.ReadDouble();

            data.TotalPlayers = reader.Next().ReadIntFromCurrent()
                                ?? throw new InvalidOperationException($"Can't read total player from \"{reader.Current}\"");
            
            // Two lines are passed here. The line reached must be either the target-tournament
            // line or the start-time line.
            reader.Skip(2);

            var targetTournamentBounty = 0d;
            if (reader.CurrentStroke.StartsWith("Target Tour"))
            {
                // Kept so that satellite winners below can be given the target tournament's buy-in
                // as their prize.
                targetTournamentBounty = reader.Current.SkipAfter("Buy-In").ReadDouble(); 
                reader.Next();
            }
            
            data.StartDate = reader.Current.Skip("Tournament started ".Length).ReadDateTime("yyyy/MM/dd H:mm:ss")
                ?? throw new InvalidOperationException($"Failed to read datetime from \"{reader.Current.Stroke}\"");

            reader.SkipUntil(h => h.TrimStart().StartsWith("1:"));

            // lastPlayer is assigned only once, so it holds the first row added; that row becomes
            // the fallback hero.
            PlayerTournamentSummaryParseData? lastPlayer = null;
            var heroPlaced = false;
            
            var readStrokes = reader.NextStrokesUntilEnd().Select(h => new StringReader(h.Stroke.Trim()));
            
            foreach (var item in readStrokes)
            {
                if (item.Stroke.EndsWith("g") || string.IsNullOrWhiteSpace(item.Stroke))
                    continue;
                
                if (item.Stroke.StartsWith("You finished in "))
                {
                    var heroPlace = item.Skip("You finished in ".Length).ReadInt();
                    // Every satellite winner is forced to place 1, so a first-placed hero can't be
                    // found by place and is left unmarked.
                    if (heroPlace != 1 || !data.IsSatellite)
                    {
                        var hero = data.PlayerDatas.FirstOrDefault(h => h.Place == heroPlace);
                        if (hero == null)
                            throw new InvalidOperationException("Failed to find hero player at place #" + heroPlace);
                        
                        hero.IsHero = true;
                    }

                    heroPlaced = true;
                }
                else
                {
                    // The row is added before its place is parsed, so a row with no readable place
                    // stays in PlayerDatas with Place 0 and no nickname.
                    var player = new PlayerTournamentSummaryParseData();
                    data.PlayerDatas.Add(player);

                    if (lastPlayer == null)
                        lastPlayer = player;

                    player.Place = item.ReadIntFromCurrent() ?? 0;
                    if (player.Place != 0)
                    {
                        // When the row ends with ")", the second-to-last "(" ends the nickname,
                        // otherwise the last one does. In "2: Bob (x) (y)" the last "(" is before
                        // "y"; searching from one character earlier finds "(x)", so the nickname
                        // stops there.
                        var closeBracket =  item
                            .Stroke
                            .EndsWith(")") ?
                                item.Stroke.LastIndexOf("(", item.Stroke.LastIndexOf("(", StringComparison.InvariantCulture) - 1, StringComparison.InvariantCulture) 
                                : item.Stroke.LastIndexOf("(", StringComparison.InvariantCulture);


                        // Passes two characters after the place, then reads up to the chosen
                        // bracket and trims trailing spaces.
                        player.Nickname = item.Skip(2).ReadUntil(closeBracket).TrimEnd();

                        if (string.IsNullOrWhiteSpace(player.Nickname))
                            throw new InvalidOperationException("Parsed nickname is null");

                        if (player.Nickname.EndsWith("]"))
                        {
                            var from = player.Nickname.LastIndexOf('[');
                            // A trailing "[n]" becomes the entries count. For "Bob [3]", '[' is at
                            // 4 and the substring of length 7-4-2=1 is "3", giving EntriesCount 3
                            // and nickname "Bob ". A '[' at index 0 is left in the nickname.
                            if (from > 0 && int.TryParse(player.Nickname.Substring(from + 1, player.Nickname.Length - from - 1 - 1),
                                    out var entriesCount))
                            {
                                player.EntriesCount = entriesCount;
                                player.Nickname = player.Nickname.Substring(0, from);
                            }
                        }

                        if (!data.IsSatellite)
                        {
                            // Outside satellites, only rows ending with ")" get a prize.
                            if (item.Stroke.EndsWith(")"))
                            {
                                player.Prize = item.ReadDouble();
                            }
                        }
                        else
                        {
                            if (item.Stroke.EndsWith(")"))
                            {
                                // The winner's prize is the target tournament's buy-in, and the
                                // place is overwritten with 1.
                                player.Prize = targetTournamentBounty;
                                player.IsSatelliteWinner = true;
                                player.Place = 1;
                            }
                            else
                            {
                                // Other satellite rows read the amount after the last ')' and keep
                                // it only when it is above zero.
                                item.SkipTo(item.Stroke.LastIndexOf(')'));
                                var prize = item.ReadDouble();
                                if (prize > 0)
                                    player.Prize = prize;
                            }
                        }
                    }
                }
            }
            
            // Without a "You finished in" line, the first row added becomes hero, except in
            // satellites.
            if (!heroPlaced && lastPlayer != null && !data.IsSatellite)
                lastPlayer.IsHero = true;
            
            return data;
        }

        public DateTime? ParseDateTime(string summaryText)
        {
            var reader = new StringReader(summaryText);
            reader.SkipAfter("Tournament started ");
            return reader.ReadDateTime("yyyy/MM/dd H:mm:ss");
        }
    }
}
