/*
 * Builds a protobuf-serializable snapshot of a processed hand for plotting. FromHand copies the
 * room, number, history, date, blinds, game type, players, streets, showdown results and
 * run-it-twice board from a HandRecord into plain fields. Lookup helpers then find players by
 * nickname or hero flag, and streets by street. HandPlotOptions carries display toggles alongside,
 * and StraddleHelper compares the preflop order of two players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using dalbeRel;
using h2ncoreNet;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using HandModels;
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The ProtoMember numbers identify fields in the serialized data, so changing a number makes
    /// earlier stored data read into the wrong field.
    /// </summary>
    [ProtoContract]
    public class HandPlotInfo
    {
        [ProtoMember(1)] public Rooms Room;

        [ProtoMember(2)] public string HandHistory;

        [ProtoMember(3)] public DateTime DatePlayed;

        [ProtoMember(4)] public double SmallBlind;

        [ProtoMember(5)] public double BigBet;

        [ProtoMember(6)] public HandPlotGameType GameType;

        [ProtoMember(7)] public Currencies Currency;

        [ProtoMember(8)] public List<PlayerHandPlotInfo> Players;

        [ProtoMember(9)] public List<StreetHandPlotInfo> StreetInfos;

        [ProtoMember(10)] public ResultHandPlotInfo Showdown;

        /// <summary>
        /// Null unless the hand was run twice; IsRunItTwice is derived from this.
        /// </summary>
        [ProtoMember(11)] public RunItTwiceHandPlotInfo RunItTwiceInfo;

        [ProtoMember(12)] public long GameNumber;

        public bool IsRunItTwice
        {
            get { return RunItTwiceInfo != null; }
        }

        public int PlayersCount
        {
            get { return Players.Count; }
        }

        public string GameTypeString
        {
            get
            {
                // Starts as null; C# concatenation treats null as empty, and the first if/else
                // chain always appends, so the result is never null. For small blind 1, big blind
                // 2 and a straddle, not pot-limit or capped, Texas Hold'em, the shape is
                // "1/2/<straddle> NL Texas Hold'em".
                string result = null;

                if (GameType.IsLimit)
                {
                    result += string.Format("{0}/{1} LIM", GameType.BBAmount.RoundDeviation().ToInvariantString(),
                        BigBet.RoundDeviation().ToInvariantString());
                }
                else if (GameType.IsShortDeckFamily)
                {
                    // The short-deck family shows only the ante after "NL", with no blinds.
                    result += $"NL{GameType.Ante.RoundDeviation()}";
                }
                else
                {
                    result += SmallBlind.RoundDeviation().ToInvariantString() + "/" +
                              GameType.BBAmount.RoundDeviation().ToInvariantString();

                    if (GameType.HasStraddle)
                        result += "/" + GameType.Straddle.Value.RoundDeviation().ToInvariantString();

                    if (GameType.IsPotLimit)
                        result += " PL";
                    else
                        result += " NL";

                    if (GameType.IsCap)
                        result += " Cap";
                }

                // The game name is appended only when one of these four flags is set; otherwise
                // the text ends after the stakes.
                if (GameType.IsOmaha)
                    result += " Omaha Hold'em";
                else if (GameType.IsTexasHoldem)
                    result += " Texas Hold'em";
                else if (GameType.IsShortDeck)
                    result += " 6+ Hold'em (Trips Beats Straight)";
                else if (GameType.IsShortDeckSbt)
                    result += " 6+ Hold'em";

                return result;
            }
        }

        /// <summary>
        /// Returns the first player with the nickname, or null when none matches; GetPlayer is the
        /// throwing variant.
        /// </summary>
        public PlayerHandPlotInfo FindPlayer(string nickname)
        {
            return Players.FirstOrDefault(h => h.Nickname == nickname);
        }

        public PlayerHandPlotInfo GetPlayer(string nickname)
        {
            return
                Players.FirstOrDefault(h => h.Nickname == nickname) ??
                throw new InvalidOperationException($"Player with nickname \"{nickname}\" not found");
        }

        public PlayerHandPlotInfo FindHeroPlayer()
        {
            return Players.FirstOrDefault(h => h.IsHero);
        }

        /// <summary>
        /// If no player is the hero, the left side is null, so this returns true only when nickname
        /// is also null.
        /// </summary>
        public bool IsHero(string nickname)
        {
            return Players.FirstOrDefault(h => h.IsHero)?.Nickname == nickname;
        }

        /// <summary>
        /// First throws if the nickname is absent. The hero is always shown as "Hero", and anyone
        /// else as a position abbreviation for the table size.
        /// </summary>
        public string GetAlternativeNickname(string nickname)
        {
            var playerHandPlotInfo = Players.First(h => h.Nickname == nickname);

            if (playerHandPlotInfo.IsHero)
                return "Hero";

            return playerHandPlotInfo.Position.ToPosAbbr(GameType.TableSize);
        }

        public string GetHerosCards()
        {
            return Players.FirstOrDefault(h => h.IsHero)?.PocketCards;
        }

        public StreetHandPlotInfo FindStreetInfo(Streets street)
        {
            return StreetInfos.FirstOrDefault(h => h.Street == street);
        }

        /// <summary>
        /// The hand must be processed. baseStatsProvider may be null, and then every player gets
        /// Vpip and Pfr of 0.
        /// </summary>
        public static HandPlotInfo FromHand(HandRecord hand, IBaseStatsProvider baseStatsProvider)
        {
            if (hand == null)
                throw new ArgumentNullException(nameof(hand));

            if (!hand.IsProcessed())
                throw new InvalidOperationException("Hand should be processed");

            // For run-it-twice hands, streets after RunItTwiceStreet are dropped, and the
            // alternate boards come from RunItTwiceInfo. A null Currency becomes the enum default.
            return new HandPlotInfo
            {
                Room = hand.GetRoom(),
                GameNumber = hand.GameNumber,
                HandHistory = hand._handHistory,
                DatePlayed = hand.DatePlayed,
                SmallBlind = hand.SmallBlindAmount,
                GameType = HandPlotGameType.FromHand(hand),
                Players = hand.Players.Select(h =>
                        PlayerHandPlotInfo.FromPlayerInHand(h, baseStatsProvider?.Get(h.Nickname, hand.GetRoom())))
                    .ToList(),
                StreetInfos = hand.StreetList.Where(h =>
                        !hand.IsRunItTwice || !(h.Street > hand.RunItTwice.RunItTwiceStreet))
                    .Select(StreetHandPlotInfo.FromStreetData)
                    .ToList(),
                Showdown = ResultHandPlotInfo.FromHand(hand),
                Currency = hand.Currency.GetValueOrDefault(),
                RunItTwiceInfo = hand.IsRunItTwice
                    ? RunItTwiceHandPlotInfo.FromRunItTwiceBoard(hand.RunItTwice)
                    : null
            };
        }
    }

    [ProtoContract]
    public class HandPlotOptions
    {
        [ProtoMember(1)] public string HighlightedPlayer;
        /// <summary>
        /// IsRequired makes protobuf-net always write these flags. Otherwise a false value would be
        /// skipped as default, and on reading the initializer's true would stay.
        /// </summary>
        [ProtoMember(2, IsRequired = true)] public bool ShowStats = true;
        [ProtoMember(5, IsRequired = true)] public bool ShowBetSizings = true;
        [ProtoMember(4)] public bool AmountsInBigBlinds;
        [ProtoMember(6)] public bool HideNicknames;
    }

    [ProtoContract]
    public class PlayerHandPlotInfo
    {
        [ProtoMember(1)] public string Nickname;
        [ProtoMember(2)] public Positions Position;
        [ProtoMember(3)] public double Stacksize;
        [ProtoMember(4)] public double StacksizeInBb;
        [ProtoMember(5)] public double Vpip;
        [ProtoMember(6)] public double Pfr;
        [ProtoMember(7)] public bool IsHero;
        [ProtoMember(8)] public bool PostedStraddle;
        [ProtoMember(9)] public string PocketCards;

        /// <summary>
        /// baseStats may be null, which gives 0 for Vpip and Pfr. PocketCards stays null when the
        /// player has no known cards.
        /// </summary>
        public static PlayerHandPlotInfo FromPlayerInHand(PlayerState playerInHand, BaseStats baseStats)
        {
            if (playerInHand == null)
                throw new ArgumentNullException(nameof(playerInHand));

            return new PlayerHandPlotInfo
            {
                Nickname = playerInHand.Nickname,
                Position = playerInHand.SeatPosition,
                Stacksize = playerInHand.Stack,
                StacksizeInBb = playerInHand.Ante,
                IsHero = playerInHand.IsHero,
                Vpip = baseStats?.Vpip ?? 0,
                Pfr = baseStats?.Pfr ?? 0,
                PostedStraddle = playerInHand.PostedStraddle,
                PocketCards = playerInHand.PocketCards?.AbbreviationAhJs
            };
        }
    }

    [ProtoContract]
    public class ResultHandPlotInfo
    {
        [ProtoMember(1)] public List<PlayerResultHandPlotInfo> PlayerResults;

        [ProtoMember(2)] public bool HasShowdown;

        /// <summary>
        /// Returns the first result with the nickname, or null when none matches.
        /// </summary>
        public PlayerResultHandPlotInfo FindPlayerResult(string nickname)
        {
            return PlayerResults.FirstOrDefault(h => h.Nickname == nickname);
        }

        /// <summary>
        /// Produces one result entry per player in hand.Players, in the same order.
        /// </summary>
        public static ResultHandPlotInfo FromHand(HandRecord hand)
        {
            return new ResultHandPlotInfo
            {
                HasShowdown = hand.IsShowdown,
                PlayerResults = hand.Players.Select(h =>
                        PlayerResultHandPlotInfo.FromPlayerInHand(h, hand))
                    .ToList()
            };
        }
    }

    public class StraddleHelper
    {
        /// <summary>
        /// Returns true when firstPlayer acts after secondPlayer preflop. Without a straddle, the
        /// lower SeatPosition value is later. With a straddle, a straddler is last, and firstPlayer
        /// wins if both straddled. If neither straddled, positions decide as before.
        /// </summary>
        public static bool ActsLastPreflop(bool hasStraddle, PlayerState firstPlayer, PlayerState secondPlayer)
        {
            if (!hasStraddle)
                return firstPlayer.SeatPosition < secondPlayer.SeatPosition;

            if (firstPlayer.PostedStraddle)
                return true;

            if (secondPlayer.PostedStraddle)
                return false;

            return firstPlayer.SeatPosition < secondPlayer.SeatPosition;
        }
    }
}
