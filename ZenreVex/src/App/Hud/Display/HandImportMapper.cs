/*
 * Copies the game-type flags, title and table name from a parsed window title onto an imported
 * hand, then halves the blinds for fixed limit and sets a tournament buy-in.
 */
using App.Choices;
using HandModels;
using ZenreVex.Poker;

namespace App.Hud.Display
{
    public class HandImportMapper
    {
        public static void ApplyTableInfo(HandRecord hand, ParsedTitle title)
        {
            hand.GetGameType().IsCap = title.IsCap;
            hand.GetGameType().IsFixedLimit = title.IsFixedLimit;
            hand.GetGameType().IsOmaha = title.IsOmaha;
            hand.GetGameType().IsOtherVariant = title.IsOtherVariant;
            // Hold'em is inferred: any title that is not another variant, six-plus or Omaha counts
            // as Hold'em.
            hand.GetGameType().IsHoldem = !title.IsOtherVariant && !title.IsSixPlus && !title.IsOmaha;
            hand.GetGameType().IsTournament = title.IsTournament;
            hand.GetGameType().IsFast = title.IsFast;
            hand.TableTitle = title.Title;
            hand.TableName = title.TableName;
            if (title.IsFixedLimit)
            {
                // Fixed-limit blinds are halved, so stored blinds of 0.50/1.00 become 0.25/0.50.
                hand.GetTableInfo().Blinds = new BlindSettings
                {
                    SmallBlind = hand.GetTableInfo().Blinds.SmallBlind / 2.0,
                    BigBlind = hand.GetTableInfo().Blinds.BigBlind / 2.0
                };
            }
            
            if (hand.GetTableInfo().GameType.IsTournament)
            {
                // BuyIn is divided by 100, so 2200 gives 22.0; a null BuyIn gives 0.
                hand.TournamentInfo = new HandTournamentInfo { BuyIn = (title.BuyIn / 100.0).GetValueOrDefault() };
            }
        }
    }
}
