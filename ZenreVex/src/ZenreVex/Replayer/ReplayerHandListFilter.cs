/*
 * Decides whether a hand appears in the replayer list. Hits applies each enabled check in turn and
 * returns false at the first failure; with no flag set, every hand passes.
 */
using System.Linq;
using HandModels;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
  public class ReplayerHandListFilter
  {
    public bool FilterByTable;
    public bool FilterByPlayerVpip;
    public bool FIlterByPlayerShowdowns;

    public HandRecord TableFilterHand;
    public NicknameRoom Player;

    public bool Hits(HandRecord hand)
    {
      if (FilterByTable)
      {
        // TableFilterHand must be set whenever FilterByTable is on.
        if (hand.TableName != TableFilterHand.TableName)
          return false;
      }

      if (FilterByPlayerVpip)
      {
        // The hand must come from the player's room and contain a player with that nickname whose
        // IsTurn is true.
        if (hand.GetRoom() != Player.Room || !hand.Players.Any(p => p.Nickname == Player.Nickname && p.IsTurn))
          return false;
      }

      if (FIlterByPlayerShowdowns)
      {
        if (hand.GetRoom() != Player.Room || !hand.Players.Any(p => p.Nickname == Player.Nickname && p.HasPocketCards))
          return false;
      }
      return true;
    }
  }
}
