/*
 * Snapshot of one hand for the list, built by Fromhand from a HandRecord and an optional nickname.
 */
using HandModels;
using ZenreVex.Model;
using ZenreVex.Parsing;

namespace ZenreVex.Replayer
{
  public class ReplayerHandListItem
  {
    #region Model
    public HandRecord Hand { get; set; }

    public PlayerState FocusedPlayer { get; set; }

    public bool HasShowdown { get; set; }

    public bool HeroDidVpip { get; set; }

    public double FinalPot { get; set; }

    public double HeroAmountWon { get; set; }
    #endregion Model

    public static ReplayerHandListItem Fromhand(HandRecord hand, string heroname)
    {
      var model = new ReplayerHandListItem
      {
        Hand = hand,
        FinalPot = hand.Pot,
        FocusedPlayer = heroname != null? hand.FindPlayer(heroname) : hand.Hero,
        HasShowdown = hand.IsShowdown
      };

      // A null heroname falls back to the hand's Hero. If no player is found, HeroDidVpip stays
      // false and the view model shows the pot instead.
      if (model.FocusedPlayer != null)
      {
        model.HeroDidVpip = model.FocusedPlayer.IsTurn;
        // The won amount is copied only when IsTurn is true; otherwise HeroAmountWon stays 0.
        if (model.FocusedPlayer.IsTurn)
          model.HeroAmountWon = model.FocusedPlayer.AmountWon;
      }
      
      return model;
    }
  }
}
