/*
 * Holds one seat's state in a hand frame as optional validated values: the player's identity,
 * stack, bet, pocket cards and several status flags. SameStateAs compares two states, treating
 * null fields on this side as wildcards. IsReady advances the values one after another.
 * ApplyHandUpdate marks values verified when a live HandPlayer agrees with them, and it tolerates
 * some differences in stack and bet. WriteInspectorContext dumps the fields for the inspector
 * view.
 */
using System.Collections.Generic;
using Placeholders;
using App.Choices;
using ActionFiltering;
using HandHistoryExport;
using dalbeRel;
using Gurock.SmartInspect;
using Common;

namespace HandFrameBuilding
{
    public class PlayerSeatState
    {
        public PlayerIdentity Identity;
        public MoneyValidator StackSize;
        public AmountValidator BetAmount;
        public CardsValidator PocketCards;
        public FlagValidator IsDealer;
        public FlagValidator IsActive;
        public FlagValidator IsWaiting;
        public FlagValidator IsSittingOut;

        /// <summary>
        /// A null other gives false. Otherwise, as in PlayerIdentity.IsSamePlayer, only fields set
        /// on this side are compared. Pocket cards are compared as stored text here, while
        /// ApplyHandUpdate compares them as parsed cards.
        /// </summary>
        public bool SameStateAs(PlayerSeatState other)
        {
            if (other == null)
            {
                return false;
            }

            return (this.Identity == null || this.Identity.IsSamePlayer(other.Identity))
                   && (this.StackSize == null || this.StackSize.Current() == other.StackSize?.Current())
                   && (this.BetAmount == null || this.BetAmount.Current() == other.BetAmount?.Current())
                   && (this.PocketCards == null || this.PocketCards.Current() == other.PocketCards?.Current())
                   && (this.IsDealer == null || this.IsDealer.Current() == other.IsDealer?.Current())
                   && (this.IsActive == null || this.IsActive.Current() == other.IsActive?.Current())
                   && (this.IsWaiting == null || this.IsWaiting.Current() == other.IsWaiting?.Current())
                   && (this.IsSittingOut == null || this.IsSittingOut.Current() == other.IsSittingOut?.Current());
        }

        public InspectorViewerContext WriteInspectorContext(InspectorViewerContext aggregator)
        {
            this.Identity?.WriteInspectorContext(aggregator);
            aggregator.AppendKeyValue("StackSize", (object) this.StackSize);
            aggregator.AppendKeyValue("BetAmount", (object) this.BetAmount);
            aggregator.AppendKeyValue("PocketCards", (object) this.PocketCards);
            aggregator.AppendKeyValue("IsDealer", (object) this.IsDealer);
            aggregator.AppendKeyValue("IsWaiting", (object) this.IsWaiting);
            aggregator.AppendKeyValue("IsSittingOut", (object) this.IsSittingOut);
            return aggregator;
        }

        /// <summary>
        /// The identity must be valid first. Then stack, bet, pocket cards, dealer, active and
        /// sitting-out values must each exist and advance, stopping at the first failure. IsWaiting
        /// is not consulted.
        /// </summary>
        public bool IsReady()
        {
            if (this.Identity.IsValid())
            {
                if (this.StackSize?.Advance() ?? false)
                {
                    if (this.BetAmount?.Advance() ?? false)
                    {
                        if (this.PocketCards?.Advance() ?? false)
                        {
                            if (this.IsDealer?.Advance() ?? false)
                            {
                                if (this.IsActive?.Advance() ?? false)
                                {
                                    return this.IsSittingOut?.Advance() ?? false;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        public void ApplyHandUpdate(HandPlayer player, int bbSizeCents)
        {
            // ApplyLiveState throws if player or player.Info is null, so those checks happen before
            // any stack or bet check.
            this.Identity?.ApplyLiveState(player);
            if (this.StackSize != null)
            {
                // A recorded stack of zero is verified only when the live stack passes
                // IsAlmostZero with tolerance 1e-05.
                if (this.StackSize.Current() == 0)
                {
                    if (player.Stack.IsAlmostZero(1e-05))
                    {
                        this.StackSize.MarkVerified();
                    }
                }
                else if (this.StackSize.Current() == (int) player.Stack)
                {
                    this.StackSize.MarkVerified();
                }
                else
                {
                    // A live stack that is larger by a whole number of big blinds still verifies.
                    // Example: recorded 500, live 700 and bbSizeCents 100 give 200, which divides
                    // evenly, so the stack is verified. A smaller live stack never verifies here.
                    // A bbSizeCents of 0 with a positive difference throws DivideByZeroException.
                    // The live stack is truncated to int before subtracting.
                    int num = (int) player.Stack - this.StackSize.Current();
                    if (num > 0 && num % bbSizeCents == 0)
                        this.StackSize.MarkVerified();
                }
            }

            // A recorded bet of zero stays unverified. Otherwise it verifies when it equals the
            // live street amount truncated to int, or when it exceeds the live stack, for example
            // a bet of 300 against a stack of 200.
            if (this.BetAmount != null && this.BetAmount.Current() != 0)
            {
                if (this.BetAmount.Current() == (int) player.StreetAmount)
                {
                    this.BetAmount.MarkVerified();
                }
                else if (this.BetAmount.Current() - (int) player.Stack > 0)
                {
                    this.BetAmount.MarkVerified();
                }
            }

            // Cards are parsed from the stored text and compared with the live pocket cards by
            // ContainsSameCardsAs. If either the text or the live cards are missing, the cards
            // stay unverified.
            List<Card> cardList = this.PocketCards?.Current()?.ParseCards();
            if (cardList != null && player.PocketCards != null && cardList.ContainsSameCardsAs(player.PocketCards.Cards))
            {
                this.PocketCards.MarkVerified();
            }

            // The dealer flag is verified when it equals the live seat's dealer flag.
            if (this.IsDealer?.Current() == player.LiveSeat.IsDealer)
            {
                this.IsDealer?.MarkVerified();
            }

            if (this.IsActive?.Current() == player.LiveSeat.PlayerInfoCommon.IsHeroVerified)
            {
                this.IsActive.MarkVerified();
            }
        }
    }
}
