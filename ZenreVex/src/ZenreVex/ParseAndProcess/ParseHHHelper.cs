/*
 * Turns a preflop action list into per-player light statistics and reads an action verb from a
 * string reader. GetPlayerLightParseData walks the actions once, in order, and keys entries by
 * nickname. Two values carry from one action to the next: whether preflop was raised, and the last
 * raise amount. Because of that, the order of the actions changes the flags they produce.
 * ReadActionTypeByChars reads the verb at the reader's current position and moves past it, so the
 * caller's next read starts after the word.
 */
using System.Collections.Generic;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;
using System.Linq;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Builds preflop statistics from the first action of each player.
    /// </summary>
    public static class ParseHhHelper
    {
        /// <summary>
        /// Only a player's first counted action sets his flags; later ones add at most a raise
        /// flag.
        /// </summary>
        public static List<PlayerLightParseData> GetPlayerLightParseData(this List<ActionParsedData> actions, string smallBlindNickname)
        {
            // Keyed by nickname: the first counted action creates a player's entry, and the
            // ContainsKey checks keep Add from throwing on a repeated nickname.
            var dictPlayers = new Dictionary<string, PlayerLightParseData>();
            var isPreflopRaised = false;
            // Starts at 0, so any positive all-in amount before a raise counts as a raise. For
            // example, after a raise to 6, an all-in for 4 is not a raise, but an all-in for 10
            // is, and this becomes 10.
            var lastRaiseBetOnPreFlop = 0d;
            foreach (var action in actions)
            {
                var actionType = action.Type;
                if (actionType.HasValue)
                {
                    switch (actionType.Value)
                    {
                        case ActionTypes.Fold:
                            // A player already recorded keeps his first entry, so a later fold
                            // changes nothing.
                            if (dictPlayers.ContainsKey(action.Nickname))
                                continue;

                            // A fold still counts as a VPIP chance. The limp chance exists only
                            // before any raise and never for the small blind poster; with a null
                            // small blind nickname, every unraised folder gets it.
                            dictPlayers.Add(action.Nickname,
                                new PlayerLightParseData
                                {
                                    Nickname = action.Nickname,
                                    HadVpipOpp = true,
                                    HadLimpOpp = !isPreflopRaised && smallBlindNickname != action.Nickname
                                });
                            continue;
                        case ActionTypes.Check:
                            if (dictPlayers.ContainsKey(action.Nickname))
                                continue;

                            // Compared by reference, so only the very last action in the list
                            // counts as the closing check.
                            var isFollowingAction = action == actions.Last();

                            // Unlike call, this does not look at isPreflopRaised. A check that is
                            // not the last action sets VPIP, limp and limp chance; the last check
                            // sets only HadVpipOpp.
                            dictPlayers.Add(action.Nickname,
                                new PlayerLightParseData
                                {
                                    Nickname = action.Nickname,
                                    HadVpipOpp = true,
                                    DidVpip = !isFollowingAction,
                                    DidLimp = !isFollowingAction,
                                    HadLimpOpp = !isFollowingAction
                                });
                            continue;
                        case ActionTypes.Call:
                            if (dictPlayers.ContainsKey(action.Nickname))
                                continue;

                            // A call always sets VPIP, but limp and limp chance need no earlier
                            // raise and a caller other than the small blind poster; a call after a
                            // raise sets DidVpip alone.
                            dictPlayers.Add(action.Nickname,
                                new PlayerLightParseData
                                {
                                    Nickname = action.Nickname,
                                    HadVpipOpp = true,
                                    DidVpip = true,
                                    HadLimpOpp = !isPreflopRaised && smallBlindNickname != action.Nickname,
                                    DidLimp = !isPreflopRaised && smallBlindNickname != action.Nickname
                                });
                            continue;
                        case ActionTypes.Raise:
                            // A player who limped first keeps his earlier flags and only gains
                            // DidPfr.
                            if (!dictPlayers.ContainsKey(action.Nickname))
                                dictPlayers.Add(action.Nickname,
                                    new PlayerLightParseData
                                    {
                                        Nickname = action.Nickname,
                                        HadVpipOpp = true,
                                        DidVpip = true,
                                        DidPfr = true,
                                        HadLimpOpp = !isPreflopRaised && smallBlindNickname != action.Nickname
                                    });
                            else
                                dictPlayers[action.Nickname].DidPfr = true;
                            // After any raise, later callers and folders no longer had a limp
                            // chance.
                            isPreflopRaised = true;
                            // A raise without an amount keeps the previous last raise amount.
                            if (action.Amount != null)
                                lastRaiseBetOnPreFlop = action.Amount.Value;
                            continue;
                        // Other types, Bet included, add no player and change no state.
                        default:
                            continue;
                    }
                }
                else if (action.IsAllin != null && action.IsAllin.Value)
                {
                    // Actions with no type are handled here only when flagged all-in; an all-in
                    // from a player already recorded changes nothing, so it never adds a PFR flag.
                    if (!dictPlayers.ContainsKey(action.Nickname))
                    {
                        var isPfr = false;
                        // A null amount compares false, so an all-in with no amount never counts
                        // as a raise.
                        if (action.Amount > lastRaiseBetOnPreFlop)
                        {
                            lastRaiseBetOnPreFlop = action.Amount.Value;
                            isPfr = true;
                            isPreflopRaised = true;
                        }
                        // An all-in entry leaves HadLimpOpp and DidLimp false.
                        dictPlayers.Add(action.Nickname,
                            new PlayerLightParseData
                            {
                                Nickname = action.Nickname,
                                HadVpipOpp = true,
                                DidVpip = true,
                                DidPfr = isPfr
                            });
                    }
                }
            }
            // Each player appears once; players with no counted action, such as blind posters who
            // never acted, are absent.
            var playerDatas = dictPlayers.Values.ToList();
            return playerDatas;
        }

        /// <summary>
        /// Tells the action from its first letters and skips past the word and the space, e.g.
        /// "calls " is 6 chars but "call " is 5.
        /// </summary>
        public static ActionTypes? ReadActionTypeByChars(this StringReader reader)
        {
            // At the end of the string, null is returned and the reader does not move.
            if (!reader.HasCurrent)
                return null;

            if (reader.Current == 'f')
            {
                reader.Skip(5);
                return ActionTypes.Fold;
            }
            if (reader.Current == 'r')
            {
                reader.Skip(6);
                return ActionTypes.Raise;
            }
            if (reader.Current == 'c')
            {
                // 'c' followed by 'a' is call; any other 'c' is read as check.
                if (reader.NextChar == 'a')
                {
                    reader.Skip(5);
                    return ActionTypes.Call;
                }
                // Check skips 6, one more than call's 5, matching "check " against "call ".
                reader.Skip(6);
                return ActionTypes.Check;
            }
            if (reader.Current == 'b')
            {
                // Bet skips 4, the length of "bet " with its space.
                reader.Skip(4);
                return ActionTypes.Bet;
            }

            // Any other first letter returns null and leaves the reader where it was.
            return null;
        }
    }
}
