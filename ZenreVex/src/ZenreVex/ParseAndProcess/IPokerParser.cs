/*
 * Reads one iPoker XML hand history into a full HandParseResult (Parse) or into per-player preflop
 * flags (LightParse). Both methods first store the text in HandHistory and run PreProcessHH. Parse
 * then loads the XML and reads the general block: game type, currency, tournament buy-in, table
 * name and date. After that it reads the players, then rounds 1 to 4 as preflop to river, and last
 * round 0 for blinds and antes. The players dictionary, HandHistory and parseResult are instance
 * state that the private helpers read, so parseResult must be set before any helper that uses it.
 * LightParse cuts round fragments out of the raw text and parses only those.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Common;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.Poker;
using dalbeRel;
using ZenreVex.Poker.Enums;
using ZenreVex.Config;
using ZenreVex.Common;

namespace ZenreVex.ParseAndProcess
{
  /// <summary>
  /// Holds per-hand state in fields, so one instance parses one hand at a time; Clone hands out a
  /// fresh instance with empty state.
  /// </summary>
  public class IPokerParser : IHHParser
  {
    #region Fields and Properties


    string hh;
    /// <summary>
    /// Maps each trimmed nickname to its player record as the player elements are read, so
    /// GetPlayerFromElement can resolve the "player" attribute of action and cards elements;
    /// Dictionary.Add throws if a nickname repeats.
    /// </summary>
    Dictionary<string, PlayerParsedData> Players = new();
    /// <summary>
    /// The result being built; IsHero, IsButton, IsNotButton, IsSittingOutPlayer and
    /// FindSbInHullsHands all read it, so Parse assigns it first.
    /// </summary>
    HandParseResult parseResult;

    public string HandHistory
    {
      get { return hh; }
      set { hh = value; }
    }

    /// <summary>
    /// The list keeps the order of the player elements in the XML, and FindSbInHullsHands counts
    /// positions from the button in that order.
    /// </summary>
    List<PlayerParsedData> Players2 => parseResult.PlayersParseData;

    #endregion

    #region Public(Pabl`ik) Methods

    /// <summary>Determine if this is a <c>IPoker</c> hand history</summary>
    /// <param name="hh">The hand history to check.</param>
    public bool CanParse(StringBuilder hh, IList<string> strokes)
    {
      // Besides answering, this stores the text; any input whose first character is '<' is
      // accepted.
      HandHistory = hh.ToString();
      return HandHistory.StartsWith("<");
    }

    /// <summary>Make the <c>parseResult</c> object from hand history</summary>
    /// <param name="hh">The hand history to parse.</param>
    /// <returns>parseResult</returns>
    public HandParseResult Parse(StringBuilder hh, IList<string> strokes)
    {
      parseResult = new HandParseResult(Rooms.IPoker, hh, HhFormats.IPoker);
      HandHistory = hh.ToString();

      // Must run before XDocument.Parse: it closes an unterminated session element and replaces a
      // leading XML declaration with a root wrapper, so the "root" lookup below finds an element.
      PreProcessHH();

      var doc = XDocument.Parse(HandHistory);
      var root = doc.Element("root");
      var generalElement = root.Element("general") ?? root.Element("session").Element("general");
      var gameTypeStr = generalElement.Element("gametype").Value;
      parseResult.ClientVersion = generalElement.Element("client_version")?.Value;

      // Flags come from the gametype text, e.g. a value starting "Holdem L" sets IsLimit, and any
      // value containing "PL" sets IsPotLimit.
      parseResult.IsOmaha = gameTypeStr.StartsWith("Omaha");
      parseResult.IsLimit = gameTypeStr.StartsWith("Holdem L");
      parseResult.IsPotLimit = gameTypeStr.Contains("PL");
      parseResult.IsTourney = generalElement.Element("tournamentcurrency") != null || generalElement.Element("tournamentcode") != null;
      parseResult.IsShortDeckSbt = gameTypeStr.StartsWith("Six Plus");
      parseResult.HeroName = generalElement.Element("nickname").Value;
      parseResult.TableSize = null;

      var session = (root.Element("game") ?? root.Element("session").Element("game"));
      parseResult.GameNumber = Convert.ToInt64(session.Attribute("gamecode").Value);
      parseResult.TableName = generalElement.Element("tablename").Value;

      // Precedence: tournaments use chips, a table name containing "(Fun)" means play money,
      // otherwise tablecurrency decides; a missing element gives null and an unknown code throws.
      if(parseResult.IsTourney.Value)
        parseResult.Currency = Currencies.Chips;
      else if(parseResult.TableName.Contains("(Fun)"))
        parseResult.Currency = Currencies.PlayMoney;
      else parseResult.Currency = ParseCurrency(generalElement.Element("tablecurrency")?.Value);

      if(parseResult.IsTourney.Value)
      {
        parseResult.TournamentInfo = new TournamentInfoParsed() { IsDoubleOrNothing = parseResult.TableName.Contains("Double Or Nothing") || parseResult.TableName.Contains("Double Up"), IsSpinNGo = parseResult.TableName.Contains("Twister"), SpeedType = parseResult.TableName.Contains("Turbo") ? TournamentSpeedTypes.Turbo : (TournamentSpeedTypes?)null };
        string buyInStr = generalElement.Element("buyin").Value;
        // An empty buy-in is accepted only for Twister tables, where the amount is read from the
        // table name text after "Twister "; any other tournament throws with the full history.
        if(string.IsNullOrWhiteSpace(buyInStr))
        {
          if(parseResult.TournamentInfo.IsSpinNGo != true) throw new InvalidOperationException("No tournament buy in info, \n" + HandHistory);

          parseResult.TournamentInfo.BuyIn = new Parsers.StringReader(parseResult.TableName).SkipAfter("Twister ").ReadToEnd().ReadDouble(checkNaN: true);
        }
        else if(buyInStr == "Token")
        {
          parseResult.TournamentInfo.BuyIn = generalElement.Element("totalbuyin").Value.ReadDouble(checkNaN: true);
        }
        else
        {
          // Three '+' parts on a Twister table are read as rake in the middle and buy-in last;
          // three parts elsewhere are buy-in, bounty and rake, with the bounty added into BuyIn,
          // e.g. "10+2+1" gives BuyIn 12, Bounty 2, Rake 1; otherwise the first two parts are
          // buy-in and rake.
          var split = buyInStr.Split('+');
          if(split.Length == 3 && parseResult.TournamentInfo.IsSpinNGo == true)
          {
            parseResult.TournamentInfo.Rake = split[1].ReadDouble(checkNaN: true);
            parseResult.TournamentInfo.BuyIn = split[2].ReadDouble(checkNaN: true);
          }
          else if(split.Length == 3)
          {
            parseResult.TournamentInfo.BuyIn = split[0].ReadDouble(checkNaN: true);
            parseResult.TournamentInfo.Bounty = split[1].ReadDouble(checkNaN: true);
            parseResult.TournamentInfo.BuyIn += parseResult.TournamentInfo.Bounty;
            parseResult.TournamentInfo.Rake = split[2].ReadDouble(checkNaN: true);
          }
          else
          {
            parseResult.TournamentInfo.BuyIn = split[0].ReadDouble(checkNaN: true);
            parseResult.TournamentInfo.Rake = split[1].ReadDouble(checkNaN: true);
          }
        }
        // When the buy-in is empty, has no '+', or starts with a digit, the currency comes from
        // tournamentcurrency, falling back to currency; otherwise the first character is read as a
        // currency sign.
        parseResult.TournamentInfo.Currency = string.IsNullOrWhiteSpace(buyInStr) || !buyInStr.Contains('+') || buyInStr[0].IsDigit() 
          ? ParseCurrency(generalElement.Element("tournamentcurrency")?.Value) ?? ParseCurrency(generalElement.Element("currency")?.Value) : buyInStr.Substring(0, 1).ReadCurrency();
        parseResult.TournamentInfo.UniqueTournamentName = parseResult.TournamentInfo.IsSpinNGo == true ? "Twister" : "iPoker";
      }

      // A tournamentcode replaces the name; otherwise tournaments keep the text after the last
      // comma or space, while cash tables keep the text before the first one, e.g. "Alpha, 0.5/1"
      // becomes "Alpha".
      if(generalElement.Element("tournamentcode") != null) parseResult.TableName = generalElement.Element("tournamentcode").Value;
      else if(parseResult.TableName.Contains(","))
        parseResult.TableName = parseResult.IsTourney.Value ? parseResult.TableName.FromLastToEnd(",").Trim() : parseResult.TableName.Substring(0, parseResult.TableName.IndexOf(",", StringComparison.Ordinal)).Trim();
      else if(parseResult.TableName.Contains(" "))
        parseResult.TableName = parseResult.IsTourney.Value ? parseResult.TableName.FromLastToEnd(" ").Trim() : parseResult.TableName.Substring(0, parseResult.TableName.IndexOf(" ", StringComparison.Ordinal)).Trim();
      // Tournament table names must be numeric by now, since Int64.Parse throws on anything else.
      if(parseResult.IsTourney.Value) parseResult.TournamentInfo.TournamentId = Int64.Parse(parseResult.TableName);
      // Tested after shortening, so a cash name that begins with "Speed" keeps that prefix.
      parseResult.IsZoom = parseResult.TableName.StartsWith("Speed");
      var generalSession = session.Element("general");
      // A game without a startdate element is stamped with the current local time.
      parseResult.DatePlayed = generalSession.Element("startdate") != null ? ParseDateTime(generalSession.Element("startdate").Value) : DateTime.Now;
      // With a configured start date, the flag is true only when the hand date falls between start
      // and end inclusive, with no end meaning no upper limit; without one it is true.
      if(parseResult.DatePlayed is not null && ConfigCustomOptions.I.IPokerAmountWonExcludesReturnedBetStartDate is not null)
        parseResult.PotWonIncludesReturnedBet = ConfigCustomOptions.I.IPokerAmountWonExcludesReturnedBetStartDate <= parseResult.DatePlayed && parseResult.DatePlayed <= (ConfigCustomOptions.I.IPokerAmountWonExcludesReturnedBetEndDate ?? DateTime.MaxValue);
      else
      {
        parseResult.PotWonIncludesReturnedBet = true;
      }

      // ==== Get Players ====

      var playersEl = generalSession.Element("players");
      parseResult.PlayersParseData = new();
      var heroWas = false;
      foreach(var playerEl in playersEl.Elements("player"))
      {
        var p = new PlayerParsedData { IsSittingOut = !parseResult.IsTourney.Value };
        Players2.Add(p);

        // Attributes are handled in the order they appear in the element; the hero's place and
        // prize come from the general block, not from the player element.
        foreach(var attr in playerEl.Attributes())
        {
          var attrName = attr.Name.ToString();
          switch(attrName)
          {
            case "seat":
              p.SeatNmb = attr.Value.ToInt();
              break;
            case "name":
              p.Nickname = attr.Value.Trim();
              Players.Add(p.Nickname, p);
              if(p.Nickname == parseResult.HeroName)
              {
                heroWas = true;
                p.IsHero = true;
                if(parseResult.IsTourney.Value)
                {
                  var place = generalElement.Element("place")?.Value;
                  if(place != null && place != "N/A")
                  {
                    p.TournamentInfo.Place = place.ToInt();
                    p.TournamentInfo.Prize = generalElement.Element("win").Value.ReadDouble(checkNaN: true);
                  }
                }
              }
              break;
            case "chips":
              p.Stacksize = attr.Value.ReadDouble(checkNaN: true);
              break;
            case "win":
              p.PotWonAtSd = p.PotWonAtSd + attr.Value.ReadDouble(checkNaN: true);
              break;
            case "dealer":
              // The seat is read from the element directly, so it does not matter whether "seat"
              // comes before "dealer".
              if(attr.Value == "1") parseResult.ButtonSeatNmb = playerEl.Attribute("seat").Value.ToInt();
              break;
          }

          // Runs after every attribute, so the value kept is the one computed after the last
          // attribute, when place, win and chips have been read.
          if(parseResult.IsTourney.Value && p.Nickname == parseResult.HeroName)
          {
            p.TournamentInfo.LeftTournament = GetLeftTournamentFromHh(p, playersEl);
          }
        }
      }

      // If no player matched the nickname, the hero is dropped so later IsHero checks match
      // nobody.
      if(!heroWas)
      {
        parseResult.HeroName = null;
      }

      var rounds = session.Elements("round").ToList();

      // ======== Get street 0 ========

      var roundBlinds = GetRoundElementByNumber(rounds, "1");
      // Round 1 is preflop; round 0 holds the blind and ante posts and is read last.
      foreach(var actionEl in roundBlinds.Elements("action")) GetPlayerFromElement(actionEl).IsSittingOut = false;
      foreach(var cardsEl in roundBlinds.Elements("cards"))
      {
        var p = GetPlayerFromElement(cardsEl);
        p.IsSittingOut = false;
        // Cards beginning with "X" or "[" are not shown and are skipped; a failure while
        // converting leaves PocketCards null instead of stopping the parse.
        if(!cardsEl.Value.StartsWith("X") && !cardsEl.Value.StartsWith("["))
        {
          try
          {
            var cardsStr = GetCardsString(cardsEl.Value);
            p.PocketCards = cardsStr is not null ? Common.StringExtensions.TryParsePocketCards(cardsStr) : null;
          }
          catch
          {
            p.PocketCards = null;
          }
        }
      }

      parseResult.StreetsParseData = new();
      parseResult.StreetsParseData.Add(new StreetParsedData { Street = Streets.Preflop, Actions = GetActions(roundBlinds, Streets.Preflop).ToList() });

      var heroParticipatedPreflop = parseResult.HeroName != null && parseResult.StreetsParseData[0].Actions.Any(IsHero);

      // ======== Get Street 2 ========
      StreetParsedData race = null;
      string boardStr = null;
      var round2 = GetRoundElementByNumber(rounds, "2");
      // Each board is cumulative: the turn board is the flop abbreviation plus the turn cards, and
      // the river adds to the turn board the same way.
      if(round2 is not null) parseResult.StreetsParseData.Add(race = GetDataForStreet(round2, Streets.Flop, boardStr));
      boardStr = race?.Board?.Abbreviation;

      // ======== Get Street 3 ========

      var round3 = GetRoundElementByNumber(rounds, "3");
      if(round3 is not null) parseResult.StreetsParseData.Add(race = GetDataForStreet(round3, Streets.Turn, boardStr));
      boardStr = race?.Board?.Abbreviation;

      // ======== Get Street 4 ========

      var round4 = GetRoundElementByNumber(rounds, "4");
      if(round4 is not null) parseResult.StreetsParseData.Add(GetDataForStreet(round4, Streets.River, boardStr));

      // ======== Parse blinds ========

      var ante = false;
      var bbWas = false;
      var heroParticipatedPreflopWithBblind = false;
      // Type "15" is an ante, "2" a big blind or straddle, "1" a small blind; only the first ante,
      // big blind and small blind amounts are stored.
      foreach(var actionEl in GetRoundElementByNumber(rounds, "0").Elements("action"))
      {
        var type = actionEl.Attribute("type").Value;
        if(!heroParticipatedPreflopWithBblind && actionEl.Attribute("player").Value == parseResult.HeroName) heroParticipatedPreflopWithBblind = true;

        switch(type)
        {
          case "15":
            if(parseResult.Ante == null)
              parseResult.Ante = actionEl.Attribute("sum").Value.ReadDouble(checkNaN: true);
            break;
          case "2":
            //bb/straddle
            if(bbWas)
            {
              ante = true;
            }

            bbWas = true;
            var ppBigBlind = GetPlayerFromElement(actionEl);
            ppBigBlind.PostedBigBlind = true;
            if(parseResult.BBAmount == null)
              parseResult.BBAmount = actionEl.Attribute("sum").Value.ReadDouble(checkNaN: true);

            // check if out of position post
            if(parseResult.SBAmount > 0 && parseResult.BBAmount > 0 && actionEl.Attribute("sum").Value.ReadDouble(checkNaN: true).IsAlmostEqual((double)(parseResult.SBAmount + parseResult.BBAmount), 0.000001))
            {
              ppBigBlind.PostedBigBlindOutOfQueue = true;
              ppBigBlind.PostedSmallBlindOutOfQueue = true;
              ppBigBlind.PostedBigBlind = false;
              ppBigBlind.PostedSmallBlind = false;
            }

            break;
          case "1":
            //sb
            var ppSmallBlind = GetPlayerFromElement(actionEl);

            // The first small blind post is taken as the real one; any later small blind post is
            // out of queue.
            if(parseResult.SBAmount == null)
            {
              parseResult.SBAmount = actionEl.Attribute("sum").Value.ReadDouble(checkNaN: true);
              ppSmallBlind.PostedSmallBlind = true;
            }
            else
              ppSmallBlind.PostedSmallBlindOutOfQueue = true;
            break;
        }
      }

      // Only cash games drop sitting-out players; tournament players stay listed.
      if(!parseResult.IsTourney.Value)
      {
        Players2.RemoveAll(IsSittingOutPlayer);
      }

      // With several big blind posts, every poster except the player chosen by FindSbInHullsHands
      // is moved to out-of-queue posting.
      if(ante)
      {
        var excludedPlayer = FindSbInHullsHands();
        var pp = Players2.Where(n => n.PostedBigBlind == true && n != excludedPlayer);
        pp.ForEach(n =>
        {
          n.PostedBigBlind = false;
          n.PostedBigBlindOutOfQueue = true;
          n.PostedSmallBlind = false;
        });
      }

      // The hero is kept only when they acted preflop or posted in round 0.
      parseResult.HeroName = (heroParticipatedPreflop || heroParticipatedPreflopWithBblind) ? parseResult.HeroName : null;
      return parseResult;
    }

    public HandLightParseResult LightParse(StringBuilder hh, IList<string> strokes)
    {
      HandHistory = hh.ToString();
      var result = new HandLightParseResult { HH = hh, Room = Rooms.IPoker, HhFormat = HhFormats.IPoker };
      PreProcessHH();

      // The game number is the first gamecode attribute in the text; zero is rejected.
      result.GameNumber = Convert.ToInt64(HandHistory.BetweenFirstAndNext("gamecode=\"", "\""));
      if(result.GameNumber == 0) throw new InvalidDataException("GameNumber == 0");

      var ppData = new Dictionary<string, PlayerLightParseData>();

      // The extra argument is the position of the first "<game " tag, so the startdate taken is
      // the one after it.
      var dateStr = HandHistory.BetweenFirstAndNext("<startdate>", "</", HandHistory.IndexOf("<game ", StringComparison.Ordinal));
      result.DatePlayed = string.IsNullOrWhiteSpace(dateStr) ? DateTime.Now : ParseDateTime(dateStr);

      string sbPlayerName = null;
      // The fragment has no single root, so it is wrapped before parsing; the first type "1" post
      // names the small blind.
      var roundZeroDoc = XDocument.Parse(HandHistory.BetweenFirstAndNext("<round no=\"0\">", "</round>").PackIntoRootNode());
      foreach(var blindEl in roundZeroDoc.Root.Elements("action"))
      {
        if(blindEl.Attribute("type").Value != "1") continue;
        sbPlayerName = blindEl.Attribute("player").Value;
        break;
      }

      var vpipWas = false;
      var roundOneDoc = XDocument.Parse(HandHistory.BetweenFirstAndNext("<round no=\"1\">", "</round>").PackIntoRootNode());
      // A player's first action sets the opportunity flags: a limp chance exists when no raise has
      // happened and the player is not the small blind, VPIP is anything but fold or check, and
      // any raise by that player sets DidPfr.
      foreach(var astStr in GetActions(roundOneDoc.Root, Streets.Preflop).NotNull())
      {
        PlayerLightParseData pp = null;
        if(!ppData.TryGetValue(astStr.Nickname, out pp))
        {
          ppData.Add(astStr.Nickname, pp = new() { Nickname = astStr.Nickname, HadVpipOpp = true });
          pp.HadLimpOpp = vpipWas == false && astStr.Nickname != sbPlayerName;
          pp.DidLimp = astStr.Type == ActionTypes.Call && vpipWas == false && astStr.Nickname != sbPlayerName;
          pp.DidVpip = astStr.Type is not (ActionTypes.Fold or ActionTypes.Check);
        }

        pp.DidPfr = pp.DidPfr || astStr.Type == ActionTypes.Raise;
        if(astStr.Type == ActionTypes.Raise) vpipWas = true;
      }

      result.PlayersParseData = ppData.Values.ToList();
      return result;
    }

    /// <summary>
    /// Normalises the text so XDocument.Parse accepts it; both parse methods call it right after
    /// storing HandHistory.
    /// </summary>
    void PreProcessHH()
    {
      if(HandHistory.Contains("<session") && !HandHistory.Contains("</session>"))
        HandHistory += "</session>";

      if(HandHistory.StartsWith("<?"))
      {
        HandHistory = HandHistory.Remove(0, HandHistory.IndexOf(">", StringComparison.Ordinal) + 1);
        HandHistory = HandHistory.PackIntoRootNode();
      }
    }

    /// <summary>
    /// Formats are tried in order with the invariant culture and the first exact match wins; text
    /// matching none throws with the whole history attached.
    /// </summary>
    DateTime ParseDateTime(string dateStr)
    {
      var formats = new List<string>();
      formats.Add("yyyy-MM-dd H:mm:ss");
      formats.Add("dd-MMM-yyyy H:mm:ss");
      formats.Add("dd/MM/yyyy H:mm");
      formats.Add("yyyy/MM/dd H:mm:ss");
      formats.Add("dd.MM.yyyy H:mm:ss");

      foreach(var v in formats)
      {
        if(DateTime.TryParseExact(dateStr, v, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) == true)
          return date;
      }

      throw new InvalidDataException("Can't parse datetime \"" + dateStr + "\", \n" + HandHistory);
    }

    /// <summary>
    /// Empty or missing text gives null so callers can fall back with ??; any code other than EUR,
    /// USD or GBP throws.
    /// </summary>
    Currencies? ParseCurrency(string curStr)
    {
      if(string.IsNullOrWhiteSpace(curStr))
        return null;
      switch(curStr)
      {
        case "EUR":
          return Currencies.Euro;
        case "USD":
          return Currencies.Dollar;
        case "GBP":
          return Currencies.Pound;
        default:
          throw new ArgumentException("Can't parse currency \"" + curStr + "\", \n" + HandHistory);
      }
    }

    #region Helpers

    /// <summary>
    /// Heads-up it returns the player not on the button; otherwise it returns the player two places
    /// after the button in list order, wrapping around.
    /// </summary>
    PlayerParsedData FindSbInHullsHands()
    {
      if(Players2.Count == 2)
      {
        return Players2.First(IsNotButton);
      }

      // Example: six players with the button at index 4 gives 6, which wraps to index 0.
      var bbitem = Players2.FindIndex(IsButton) + 2; // bb is always after btn
      if(bbitem >= Players2.Count)
      {
        bbitem -= Players2.Count;
      }

      return Players2[bbitem];
    }

    /// <summary>
    /// Place null or 0 gives null. For first place it is true only when the hero won something and
    /// every other player won nothing and bet at least their chips. For other places it is false
    /// after any win, otherwise true when the hero's bet reached their stack.
    /// </summary>
    bool? GetLeftTournamentFromHh(PlayerParsedData p, XElement playersElem)
    {
      switch(p.TournamentInfo.Place)
      {
        case null:
        case 0:
          return null;
        case 1:
        {
          if(p.PotWonAtSd.GetValueOrDefault() == 0)
            return false;
          foreach(var otherP in playersElem.Elements("player"))
          {
            if(otherP.Attribute("name").Value == p.Nickname) continue;
            var win = otherP.Attribute("win").Value.ReadDouble(checkNaN: true);
            if(win > 0) return false;
            var bet = otherP.Attribute("bet").Value.ReadDouble(checkNaN: true);
            var chips = otherP.Attribute("chips").Value.ReadDouble(checkNaN: true);
            if(bet.IsLess(chips, 0.00001)) return false;
          }

          return true;
        }
        default:
        {
          if(p.PotWonAtSd > 0)
            return false;
          return playersElem.Elements("player").First(otherN => otherN.Attribute("name").Value == p.Nickname).Attribute("bet").Value.ReadDouble(checkNaN: true).IsGreaterOrEqual(p.Stacksize, 0.00001);
        }
      }
    }

    string GetCardsString(string value)
    {
      // Each token is suit then rank, with "10" recognised by its '1'; the output is rank then
      // lowercase suit, e.g. "H10" becomes "Th" and "SA" becomes "As".
      return value.Trim().Split(new[] { ' ' }).Select(c => "" + (c[1] == '1' ? 'T' : c[1]) + c[0].ToString(CultureInfo.InvariantCulture).ToLower()).AggregateToStr();
    }

    PlayerParsedData GetPlayerFromElement(XElement el)
    {
      // The dictionary indexer throws KeyNotFoundException when the player attribute names someone
      // not in the players block.
      return Players[el.Attribute("player").Value];
    }

    ActionTypes? GetActionType(XElement actionEl, out bool allIn)
    {
      return GetActionType(actionEl.Attribute("type").Value, out allIn);
    }

    /// <summary>
    /// Maps iPoker action codes: "23" raise, "0" and "9" fold, "3" call, "4" check, "5" bet; "7" is
    /// all-in with no action type, and any other code throws.
    /// </summary>
    ActionTypes? GetActionType(string type, out bool allIn)
    {
      allIn = false;
      switch(type)
      {
        case "23":
          return ActionTypes.Raise;
        case "0":
        case "9":
          return ActionTypes.Fold;
        case "3":
          return ActionTypes.Call;
        case "4":
          return ActionTypes.Check;
        case "5":
          return ActionTypes.Bet;
        case "7":
          allIn = true;
          return null;
        default:
          throw new InvalidDataException("Unknown action type \"" + type + "\" in Ipoker's handhistory\n");
      }
    }

    IEnumerable<ActionParsedData> GetActions(XElement roundEl, Streets street)
    {
      // Actions are ordered by their numeric "no" attribute; the Select is lazy, so each
      // enumeration builds new action objects.
      return roundEl.Elements("action").ToList().SortBy(n => Convert.ToInt32(n.Attribute("no").Value)).Select(n =>
      {
        var a = new ActionParsedData
        {
          Nickname = n.Attribute("player").Value,
          Type = GetActionType(n, out bool isAllin),
          Amount = n.Attribute("sum").Value.ReadDouble(checkNaN: true),
          Street = street,
          IsAllin = isAllin
        };
        return a;
      });
    }

    string GetBoardString(XElement round)
    {
      return GetCardsString(round.Element("cards").Value);
    }

    XElement GetRoundElementByNumber(IEnumerable<XElement> roundEl, string number)
    {
      // Returns null when no round has that number, which Parse uses to detect a missing street.
      return roundEl.FirstOrDefault(n => n.Attribute("no").Value == number);
    }

    StreetParsedData GetDataForStreet(XElement roundEl, Streets st, string currentBoardString)
    {
      var cards = GetBoardString(roundEl).ParseCards();
      // The street's board is the previous board abbreviation followed by this round's cards.
      return new StreetParsedData { Street = st, Actions = GetActions(roundEl, st).ToList(), Board = Board.Parse(currentBoardString + cards.AggregateToStr(n => n.Abbreviation)) };
    }

    bool IsHero(ActionParsedData action)
    {
      return action.Nickname == parseResult.HeroName;
    }

    /// <summary>
    /// Parse always sets IsSittingOut, so the fallback is used only when it is null: a player
    /// without a big blind post is sitting out if they have no action on any street.
    /// </summary>
    bool IsSittingOutPlayer(PlayerParsedData p)
    {
      if(p.IsSittingOut.HasValue)
        return p.IsSittingOut.Value;
      if(p.PostedBigBlind == false)
        return !parseResult.StreetsParseData.SelectMany(n => n.Actions).Any(n => n.Nickname == p.Nickname);
      return false;
    }

    bool IsNotButton(PlayerParsedData p)
    {
      return !(p.SeatNmb == parseResult.ButtonSeatNmb);
    }

    bool IsButton(PlayerParsedData p)
    {
      return p.SeatNmb == parseResult.ButtonSeatNmb;
    }

    #endregion

    public IHHParser Clone() { return new IPokerParser(); }

    #endregion
  }
}
