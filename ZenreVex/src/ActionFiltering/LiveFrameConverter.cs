/*
 * Turns a stream of live hand frames into an ordered sequence of deal, action, shown-card and
 * summary records held in one HandState. Create builds that state from the first frame. Each later
 * frame goes to ConvertFrame, which syncs the hand memory and the frame cache, then repeatedly
 * calls ExtractActions and appends whatever it returns. ExtractActions picks what to look for from
 * the state's mode: the next board deal, showdown cards and winnings, or the next player's action
 * narrowed down by an action resolver. Result and Cache are shared by every method, so Create (or
 * an equivalent assignment of Result) must run before any frame is converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using HandHistoryExport;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;
using JalriVo;
using dalbeRel;

namespace ActionFiltering
{
    public class LiveFrameConverter
    {
        /// <summary>
        /// Accumulated hand state that every other method reads and extends; it is null until
        /// Create or an explicit assignment sets it.
        /// </summary>
        public HandState Result;

        /// <summary>
        /// Receives every converted frame; when an action is found, it is stored on the current
        /// memory entry of this cache.
        /// </summary>
        public FrameMemoryExtractor Cache = new FrameMemoryExtractor();

        public static LiveFrameConverter Create(HandFrame handFrame, Gurock.SmartInspect.Session session = null)
        {
            return new LiveFrameConverter
            {
                Result = BuildFrameData(handFrame, session)
            };
        }

        /// <summary>
        /// Builds a fresh state from one frame: table info, the derived game type, hand memory
        /// fast-loaded from the frame, and the optional logging session.
        /// </summary>
        public static HandState BuildFrameData(HandFrame handFrame, Gurock.SmartInspect.Session session = null)
        {
            var liveHand = new HandState();
            liveHand.Info = handFrame.HandInfo;
            liveHand.GameType = handFrame.HandInfo.GetGameType();
            liveHand.HandMemory = HandMemory.InitFromHandFrameFastLoad(handFrame);
            liveHand.LiveHandSession = session;
            return liveHand;
        }

        public void ConvertFrame(HandFrame handFrame)
        {
            if (handFrame == null)
            {
                throw new ArgumentNullException(nameof(handFrame));
            }

            // When a remembered seat is missing from this frame, the hand memory is rebuilt from
            // the frame before it is updated.
            if (HasUnmatchedAction(handFrame))
            {
                Result.HandMemory.Refresh(handFrame);
            }

            // Passes the active player's seat number (null when the frame has no active player),
            // the big blind, the button seat and the total pot.
            Result.HandMemory.ObtainMemory(handFrame.GetActivePlayer()?.Info.GetSeatNmb(), handFrame.HandInfo.GetBigBlind(),
                handFrame.HandInfo.Table.ButtonSeat, handFrame.HandInfo.Table.Pot.GetTotalPotSize());

            Cache.Obtain(handFrame);

            // The frame is still cached and the memory updated, but nothing is extracted until the
            // state reports it is ready.
            if (!Result.IsReadyForSending())
            {
                return;
            }

            ActionExtractResult extractActionLiveResult;
            int iterCount = 0;

            // Both are created lazily, so FrameState comes from the first frame that reaches this
            // point and is not replaced by later frames.
            if (Result.VisualHints == null)
            {
                Result.VisualHints = new VisualHintsExtractor();
            }

            if (Result.FrameState == null)
            {
                Result.FrameState = HandStateExtractor.Extract(handFrame);
            }

            // Each pass may advance the state, for example one street's deal and then the next
            // street's deal when a frame skips ahead; null means nothing more can be read from
            // this frame.
            while ((extractActionLiveResult = ExtractActions(handFrame)) != null)
            {
                iterCount++;

                // Twenty results per frame are accepted; a 21st throws, which stops a state that
                // keeps producing results from looping forever.
                if (iterCount > 20)
                {
                    throw new InvalidHandLiveDataException("ExtractedActions between frames limit reached");
                }

                if (extractActionLiveResult.DealLive != null)
                {
                    Result.AddAction(extractActionLiveResult.DealLive);
                }
                if (extractActionLiveResult.ActionLive != null)
                {
                    Result.AddAction(extractActionLiveResult.ActionLive);
                }

                if (extractActionLiveResult.ShowedCardsLives?.Count > 0)
                {
                    extractActionLiveResult.ShowedCardsLives.ForEach(Result.AddAction);
                }

                if (extractActionLiveResult.SummaryLive != null)
                {
                    Result.AddAction(extractActionLiveResult.SummaryLive);
                }

                // A resolved player action ends the pass, so at most one player action is taken
                // from a single frame.
                if (extractActionLiveResult.ExtractedActionLive != null)
                {
                    Cache.CurrentMemory().ExtractedAction = extractActionLiveResult.ExtractedActionLive;
                    break;
                }

                // Shown cards or a summary also end the pass, since showdown output is read as a
                // whole in a single call.
                if (extractActionLiveResult.ShowedCardsLives?.Count > 0 || extractActionLiveResult.SummaryLive != null)
                {
                    break;
                }
            }

            // The flag is OR-ed, so once set to true it stays true on later frames even when it is
            // no longer the hero's turn.
            Result.ReadyToSend |= handFrame.IsHeroTurn;
        }

        /// <summary>
        /// Returns null when this frame gives nothing new. The order of checks matters: begin mode
        /// only looks for the next deal, showdown only looks for shown cards and winnings, and only
        /// otherwise is the next player's action resolved.
        /// </summary>
        public ActionExtractResult ExtractActions(HandFrame handFrame)
        {
            if (Result.IsBeginMode())
            {
                var dealLive = ObtainDeal(handFrame);

                if (dealLive != null)
                {
                    return new ActionExtractResult { DealLive = dealLive };
                }

                return null;
            }

            if (Result.IsShowdown())
            {
                ActionExtractResult result = null;

                var showedCardsLive = ObtainShowedDownCards(handFrame).ToList();

                if (showedCardsLive.Count > 0)
                {
                    result = new ActionExtractResult { ShowedCardsLives = showedCardsLive };
                }

                var summaryInfoLive = ObtainSummaryInfo(handFrame);

                if (summaryInfoLive != null && summaryInfoLive.SummaryPlayerInfos.Count != 0)
                {
                    if (result == null)
                    {
                        result = new ActionExtractResult();
                    }

                    result.SummaryLive = summaryInfoLive;
                }

                return result;
            }

            var player = Result.HandMemory.GetNextPlayer();

            if (player == null)
            {
                return null;
            }

            // Waits for a later frame (returns null) when the next player's seat shows no change
            // and at least one player sharing its PlayerInfo shows no change either.
            if (!ActionMatches(player.GetSeatNmb(), handFrame) && !AllActionsMatch(player.LiveSeat, handFrame))
            {
                return null;
            }

            var actionResolver = Result.GetActionResolver(player);

            actionResolver.AdjustActions(player, handFrame, Result.CurrentStreet, Result);

            // The resolver is first narrowed with the whole frame; only if more than one candidate
            // remains is the narrower AdjustFirstAction tried, and failing that the hand is
            // rejected.
            if (actionResolver.IsSingleAlmostPoint())
            {
                var possibleActionFramePlayer = handFrame.GetPlayer(player.LiveSeat.Seat.Number);

                var actionLive = actionResolver.BuildActionLive();

                // A tentative frame action that disagrees with the resolved one is overwritten, so
                // later frames compare against the resolved type; a frame already on a later street
                // keeps its own.
                if (possibleActionFramePlayer.FrameStreetAction.ActionType != actionLive.Type.Value.ToActionTypes() && possibleActionFramePlayer.FrameStreetAction.IsTentative && Result.CurrentStreet == handFrame.StreetState.Street)
                {
                    possibleActionFramePlayer.FrameStreetAction = new DefinitelyActionType(actionLive.Type.Value.ToActionTypes(), true);
                }

                return new ActionExtractResult { ActionLive = actionLive };
            }

            actionResolver.AdjustFirstAction(player, handFrame, Result.CurrentStreet, Result);

            if (actionResolver.IsSingleAlmostPoint())
            {
                var possibleActionFramePlayer = handFrame.GetPlayer(player.LiveSeat.Seat.Number);

                var actionLive = actionResolver.BuildActionLive();

                if (possibleActionFramePlayer.FrameStreetAction.ActionType != actionLive.Type.Value.ToActionTypes() && possibleActionFramePlayer.FrameStreetAction.IsTentative && Result.CurrentStreet == handFrame.StreetState.Street)
                {
                    possibleActionFramePlayer.FrameStreetAction = new DefinitelyActionType(actionLive.Type.Value.ToActionTypes(), true);
                }

                return new ActionExtractResult { ActionLive = actionLive };
            }

            // Two narrowing passes both left more or fewer than one candidate action.
            throw new InvalidHandLiveDataException("Failed to shrink possible actions set");
        }

        /// <summary>
        /// True when at least one seat held in hand memory cannot be found in the frame.
        /// </summary>
        public bool HasUnmatchedAction(HandFrame handFrame)
        {
            return Result.HandMemory.GetPlayers().Any(p => handFrame.FindPlayer(p.LiveSeat.Seat.Number) == null);
        }

        /// <summary>
        /// Despite the name, returns true when the frame shows something new for the seat: a
        /// different street, a stack differing by more than 1e-6, or a street or result action that
        /// is undefined or differs from memory. It returns false only when all of these agree.
        /// </summary>
        public bool ActionMatches(int seatNmb, HandFrame handFrame)
        {
            var playerInLiveHand = Result.HandMemory.GetPlayerBySeatNmb(seatNmb);
            var framePlayer = handFrame.GetPlayer(seatNmb);

            // A street change counts as a change before any per-player field is compared.
            if (Result.CurrentStreet != handFrame.StreetState.Street)
            {
                return true;
            }

            if (!DoubleExtensions.IsAlmostEqual(playerInLiveHand.Stack, framePlayer.BehindSeatSize, 1e-6))
            {
                return true;
            }

            if (!framePlayer.FrameStreetAction.IsDefined ||
                playerInLiveHand.ActionType != framePlayer.FrameStreetAction.ActionType)
            {
                return true;
            }

            if (!framePlayer.ResultStreetAction.IsDefined ||
                playerInLiveHand.ResultActionType != framePlayer.ResultStreetAction.ActionType)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives the deal for the street after the current one once the frame has reached it.
        /// Example: current street preflop, frame already on the turn, so a flop deal with the flop
        /// board is returned and the next loop pass asks again.
        /// </summary>
        private DealLive ObtainDeal(HandFrame handFrame)
        {
            var nextStreet = Result.CurrentStreet.NextStreet();

            if (!nextStreet.HasValue)
            {
                throw new InvalidOperationException("Can't extract next deal when the current street is river");
            }

            // Frame is still before the next street, so there is no deal yet.
            if (handFrame.StreetState.Street < nextStreet.Value)
            {
                return null;
            }

            return new DealLive
            {
                Street = nextStreet.Value,
                Board = handFrame.StreetState.BoardCards.GetBoardOnStreet(nextStreet.Value)
            };
        }

        /// <summary>
        /// Only players whose cards are still unknown in memory are checked, and those the frame
        /// shows with no hand are skipped, so a seat stops being reported once its cards are stored
        /// in memory.
        /// </summary>
        private IEnumerable<ShowedCardsLive> ObtainShowedDownCards(HandFrame handFrame)
        {
            foreach (var playerInLiveHand in Result.HandMemory.GetPlayers().Where(p => p.Hand == null))
            {
                var handFramePlayer = handFrame.GetPlayer(playerInLiveHand.GetSeatNmb());

                if (handFramePlayer.Hand == null)
                {
                    continue;
                }

                var showedCardsLive = new ShowedCardsLive();

                showedCardsLive.PoketCards = handFramePlayer.Hand.AbbreviationAhJs;
                showedCardsLive.SeatNmb = handFramePlayer.Info.GetSeatNmb();

                yield return showedCardsLive;
            }
        }

        /// <summary>
        /// True only when every player in memory that matches the given PlayerInfo reports a change
        /// in this frame.
        /// </summary>
        private bool AllActionsMatch(PlayerInfo playerInfo, HandFrame handFrame)
        {
            return Result.HandMemory.GetPlayersWith(playerInfo).All(p => ActionMatches(p.GetSeatNmb(), handFrame));
        }

        /// <summary>
        /// Null when no player won a pot or got a bet back, which makes ExtractActions leave the
        /// summary out.
        /// </summary>
        private SummaryLive ObtainSummaryInfo(HandFrame handFrame)
        {
            var summaryPlayerInfoLives = ObtainSummaryPlayerInfos(handFrame).ToList();

            if (summaryPlayerInfoLives.Count > 0)
            {
                return new SummaryLive() { SummaryPlayerInfos = summaryPlayerInfoLives };
            }

            return null;
        }

        /// <summary>
        /// Only players with a positive PotWon or ReturnedBet are listed; the seat number is taken
        /// from the matching player in memory.
        /// </summary>
        private IEnumerable<SummaryPlayerInfoLive> ObtainSummaryPlayerInfos(HandFrame handFrame)
        {
            foreach (var handFramePlayer in handFrame.GetPlayers().Where(p => p.PotWon > 0.0 || p.ReturnedBet > 0.0))
            {
                var handFramePlayerInLiveHand = Result.HandMemory.GetPlayerBySeatNmb(handFramePlayer.Info.GetSeatNmb());

                var summaryPlayerInfoLive = new SummaryPlayerInfoLive();

                summaryPlayerInfoLive.SeatNmb = handFramePlayerInLiveHand.GetSeatNmb();
                summaryPlayerInfoLive.PotWon = handFramePlayer.PotWon;
                summaryPlayerInfoLive.ReturnedBet = handFramePlayer.ReturnedBet;
                // Net result for the hand: final stack behind minus the stack at the start, for
                // example 130 behind with 100 initial gives 30.
                summaryPlayerInfoLive.AmountWon = handFramePlayer.BehindSeatSize - handFramePlayerInLiveHand.LiveSeat.InitialStack;

                yield return summaryPlayerInfoLive;
            }
        }

        /// <summary>
        /// Returns true when the frame holds at least one seat number that hand memory does not
        /// know.
        /// </summary>
        public bool HasPlayerMatch(HandFrame handFrame)
        {
            return handFrame.GetPlayers().Any(IsUnknownPlayer);
        }

        private bool IsUnknownPlayer(PlayerFrame framePlayer)
        {
            return !Result.HandMemory.GetPlayers().Any(p => p.LiveSeat.Seat.Number == framePlayer.Info.Seat.Number);
        }
    }
}
