/*
 * Builds the series of hand frames for one hand from successive room state snapshots. The
 * constructor creates the initial frame: hand info, the non-sitting-out players renumbered
 * relative to the hero's seat, the button and the blinds. Each later state goes through
 * HandleStateChange, which refreshes the initial frame's straddle, blind and hero data and records
 * the state. Unless the command is initial-only, it then copies the last frame's state and applies
 * street changes, live player values, winnings and cards, and appends the new frame. Callers are
 * expected to check IsSameHand before passing a state. IsAnyPayerJoined compares seated players
 * against the initial frame and the recorded states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActionFiltering;
using App.Choices;
using Common;
using dalbeRel;
using ZenreVex.Poker;
using ZenreVex.PokerMaster.Helpers;
using HandHistoryExport;
using HandModels;
using CalsaLiaTrafficBridge;

namespace ZenreVex.PokerMaster
{
    public class SCStateToHandFrameConverter
    {
        /// <summary>
        /// The table window handle is passed to the hero provider on every hero lookup.
        /// </summary>
        private readonly IntPtr _tableHwnd;
        private readonly HandFrame _handFrame;
        /// <summary>
        /// Nicks of players first seen after play had begun. IsAnyPayerJoined drops these from its
        /// result on every later call.
        /// </summary>
        private List<string> _joinedPlayers = new List<string>();
        /// <summary>
        /// The initial frame comes first, followed by one frame per non-initial state in arrival
        /// order.
        /// </summary>
        private readonly List<HandFrame> _handFrames = new List<HandFrame>();
        /// <summary>
        /// Every state passed to HandleStateChange, in order. UpdateHeroUuidInfo, UpdateTableInfo
        /// and IsAnyPayerJoined scan this list.
        /// </summary>
        private List<RoomStateChange> _scStates = new List<RoomStateChange>();
        private PmHeroUuidFromTrafficProvider _heroProvider = Workflow.Get<PmHeroUuidFromTrafficProvider>();

        public bool IsSameHand(RoomStateChange scState)
        {
            return scState.GameNumber == _handFrame.HandInfo.GetGameNumber();
        }

        public HandFrame LastFrame
        {
            get
            {
                // The constructor adds the initial frame, so after construction this property
                // never returns null.
                return _handFrames.Count > 0 ? _handFrames[_handFrames.Count - 1] : null;
            }
        }

        public SCStateToHandFrameConverter(RoomStateChange scState, IntPtr tableHwnd)
        {
            _tableHwnd = tableHwnd;
            _handFrame = new HandFrame
            {
                HandInfo = scState.ExtractHandInfo(_heroProvider.FindFirstPossibleHeroUuid(scState, tableHwnd)),
            };
            _handFrames.Add(_handFrame);

            var info = scState.Room;

            // Sitting-out players are left out. When no hero uuid is found, 0 is passed as the
            // hero uuid.
            _handFrame.State.Seating.Players = scState.Room.Players
                .Where(m => !m.IsSittingOut())
                .ToList(m => m.ExtractInitialPlayerFrame(scState, _heroProvider.FindFirstPossibleHeroUuid(scState, _tableHwnd).GetValueOrDefault()));
            // Players with no nick or an empty start stack are dropped. The start stack already
            // includes any ante and invested chips added back.
            _handFrame.State.Seating.Players.Remove(m => m.Info.PlayerInfoCommon.Nick == null || DoubleExtensions.IsAlmostZero(m.Info.Stack, 1e-05));

            var seats = _handFrame.State.Seating.Players;
            var seatShift = 0;
            // Subtracting the hero's seat index makes the hero index 0, and the table-size offset
            // is added after that.
            if (_handFrame.HandInfo.HasHero())
            {
                var heroSeatIndex = scState.Room.GetSeatIndex(_handFrame.HandInfo.GetHeroUuid());
                seatShift = -heroSeatIndex;
            }

            seatShift += StateDetails.GetSeatOffset(scState.Room.Settings.TableSize);

            foreach (var seat in seats)
            {
                var playerState = info.Players
                    .Where(m => !m.IsSittingOut())
                    .First(m => m.GetNick() == seat.Info.PlayerInfoCommon.Nick);

                // For example, on a 6-seat table with the hero at index 3 and an offset of 0, the
                // shift is -3. The hero becomes seat 1, and a player at index 1 gets 1 - 3 + 1 =
                // -1, which wraps to 5.
                var seatNmb = scState.Room.GetSeatIndex(seat.Info.PlayerInfoCommon.Nick) + seatShift + 1;
                if (seatNmb > info.Settings.TableSize)
                {
                    seatNmb -= info.Settings.TableSize;
                }
                else if (seatNmb <= 0)
                {
                    seatNmb = info.Settings.TableSize + seatNmb;
                }

                // Players with uuid 0 keep the seat number given by ExtractInitialPlayerInfo.
                if (playerState.User.Uuid != 0L)
                {
                    seat.Info.SetSeat(seatNmb);
                }
            }

            // The first player shown holding cards supplies the hero nick, replacing the one from
            // ExtractHandInfo. HasHero is left as it was.
            var heroSeat = seats.FirstOrDefault(m => m.Info.HasCards);
            if (heroSeat != null)
            {
                _handFrame.HandInfo.SetHeroNick(heroSeat.Info.GetNick());
            }

            _handFrame.HandInfo.Players = new HandPlayers
            {
                Players = _handFrame.GetPlayers().ToList(m => m.Info),
            };
            // The button seat stays null when no player is flagged as dealer.
            _handFrame.HandInfo.Table.ButtonSeat = seats.FirstOrDefault(m => m.Info.IsDealer)?.Info.GetSeatNmb();

            // The completeness result is ignored here, and only the blind amounts and flags are
            // applied.
            UpdateBlindsInfo(scState);
        }

        public void UpdateInitialFrame(RoomStateChange scState)
        {
            UpdateTableInfo(scState);
            UpdateBlindsInfo(scState);
            UpdateHeroUuidInfo(scState, _tableHwnd);
        }

        public HandFrame HandleStateChange(RoomStateChange scState)
        {
            var newState = scState.Room;

            // The initial frame is refreshed before the state is recorded, so the straddle and
            // hero checks only see earlier states.
            UpdateInitialFrame(scState);
            _scStates.Add(scState);

            // Initial-only commands add no frame. The initial frame is returned once
            // CanConvertInitialState passes, and null before that.
            if (Actions.IsInitialOnly(scState.Room.Command))
            {
                return CanConvertInitialState() ? _handFrame : null;
            }

            // The new frame starts from a copy of the last frame's state. Commands Rank8 and Rank9
            // mark it as a combination state.
            var frame = new HandFrame
            {
                HandInfo = _handFrame.HandInfo,
                State = LastFrame.State.Copy(),
                IsCombinationState = scState.Room.Command == Priority.Rank8 || scState.Room.Command == Priority.Rank9,
            };

            // The street comes from the room, falling back to the previous frame's street. When
            // neither is known, all street and player updates are skipped.
            Streets? street = newState.GetStreet() ?? frame.State.Street;
            if (street.HasValue)
            {
                // A new street resets live actions and invested amounts, as bets are counted per
                // street, and the street action of every player still in the hand.
                if (frame.State.Street != street.Value)
                {
                    frame.GetPlayers().ForEach(m =>
                    {
                        m.LiveActionType = new PlayerFrameActionType(null, false);
                        m.InvestedAmount = 0d;
                        if (m.ActionType.ActionType != ActionTypes.Fold) m.ActionType = new PlayerFrameActionType(null, false);
                    });
                }

                frame.State.Street = street.Value;
                frame.State.Board = Board.Parse(newState.GetBoard());

                foreach (var playerFrame in frame.GetPlayersInHand().ToList())
                {
                    var playerState = newState.FindPlayerByNick(playerFrame.Info.PlayerInfoCommon.Nick);
                    if (playerState != null)
                    {
                        var playerLiveActionType = playerState.ExtractLiveActionType();
                        // A postflop raise from the stage is turned into an uncertain
                        // bet-or-raise, the case FillActionTypes resolves.
                        if (frame.State.Street != Streets.Preflop && playerLiveActionType.ActionType == ActionTypes.Raise)
                        {
                            playerLiveActionType = new PlayerFrameActionType { IsUncertainBetOrRaise = true };
                        }

                        // Players whose action is already certain keep their values, unless they put
                        // more chips in or leave (a second action on the street); the rest take the
                        // live stack, bet and action.
                        if (!playerFrame.ActionType.IsCertainNotAll() || ((double)playerState.Invested).IsGreater(playerFrame.InvestedAmount, 1e-05) || playerLiveActionType.ActionType == ActionTypes.Fold)
                        {
                            playerFrame.LiveActionType = playerLiveActionType;
                            playerFrame.Stack = playerState.Stack;
                            playerFrame.InvestedAmount = playerState.Invested;
                            // The action type follows the live value whenever that value is
                            // uncertain or unknown.
                            if (!playerFrame.LiveActionType.IsCertain || !playerFrame.LiveActionType.IsKnown())
                            {
                                playerFrame.ActionType = playerFrame.LiveActionType;
                            }
                        }
                    }
                    else if ((playerFrame.Info.Stack - frame.HandInfo.VariantInfo.Blinds.Ante).IsLess(playerFrame.Stack, 1e-05))
                    {
                        frame.RemovePlayer(playerFrame.Info);
                    }
                    else
                    {
                        // A player the room no longer seats has folded: that live action is certain,
                        // so FillActionTypes keeps it.
                        if (!(playerFrame.ActionType.IsCertain && playerFrame.ActionType.ActionType == ActionTypes.Fold))
                        {
                            playerFrame.LiveActionType = new PlayerFrameActionType(ActionTypes.Fold, true);
                        }

                        playerFrame.ActionType = new PlayerFrameActionType(ActionTypes.Fold, false);
                    }
                }
            }

            if (newState.WinInfo != null)
            {
                // What a player had put in before the result is his starting stack less the stack
                // behind him then; the part no other player matched comes back to him. Only the
                // first result state is read, before any pot was paid.
                if (LastFrame.GetPlayers().All(m => m.PotWon <= 0))
                {
                    // For example, if A put in 60, B 30 and C 20, A gets 60 - 30 = 30 back, while
                    // B and C get max(0, …) = 0. DefaultIfEmpty covers a hand with a single
                    // player.
                    var putIn = LastFrame.GetPlayers().ToDictionary(m => m.Info.GetNick(), m => m.Info.Stack - m.Stack);
                    foreach (var playerFrame in frame.GetPlayers().Where(m => putIn.ContainsKey(m.Info.GetNick())))
                        playerFrame.ReturnedBet = Math.Max(0, putIn[playerFrame.Info.GetNick()] - putIn.Where(m => m.Key != playerFrame.Info.GetNick()).Select(m => m.Value).DefaultIfEmpty(0).Max());
                }

                var winningsDictionary = new Dictionary<string, double>();
                var multiChipInfoItems = new List<PotEntry>();

                foreach (var winInfo in newState.WinInfo.Entries)
                {
                    // ApprovedWinInfo почему-то повторяется по 2 раза, по этому добавляю только уникальные в лист.
                    if (multiChipInfoItems.Any(m => m.IsSameAs(winInfo))) continue;

                    multiChipInfoItems.Add(winInfo);

                    // Players and Amounts are parallel arrays read by the same index.
                    for (int i = 0; i < winInfo.Players.Length; i++)
                    {
                        var player = winInfo.Players[i];
                        var amount = winInfo.Amounts[i];
                        if (amount > 0)
                        {
                            var playerFrame = frame.GetPlayerFrame(player.GetNick());
                            // Amounts add up across pots, so a main pot of 50 and a side pot of 20
                            // give 70.
                            winningsDictionary.AddOrIncrement(playerFrame.Info.PlayerInfoCommon.Nick, (double)amount);
                        }
                    }
                }

                // Only positive totals are written to Winnings.
                foreach (var winner in winningsDictionary.Where(m => m.Value > 0))
                {
                    frame.GetPlayerFrame(winner.Key).Winnings = winner.Value;
                }
            }

            foreach (var playerFrame in frame.GetPlayers())
            {
                var pS = newState.FindPlayerByNick(playerFrame.Info.PlayerInfoCommon.Nick);
                // Cards are parsed only when the room shows a non-blank card string. Otherwise the
                // frame keeps the cards copied from the last frame.
                if (pS != null && !string.IsNullOrWhiteSpace(pS.GetCards()))
                {
                    playerFrame.Cards = ZenreVex.Common.StringExtensions.TryParsePocketCards(pS.GetCards());
                }
            }

            // Each non-initial state yields exactly one appended frame, which becomes LastFrame.
            _handFrames.Add(frame);
            return frame;
        }

        private void UpdateHeroUuidInfo(RoomStateChange scState, IntPtr tableHwnd)
        {
            // The hero is cleared only when the hero uuid, or 0 when none is found, is absent from
            // the room, the hand had a hero, and no earlier state carried command Rank11 or Rank3.
            // HasHero and the nick are reset, but the uuid is left unchanged.
            if (scState.Room.FindPlayer(_heroProvider.FindFirstPossibleHeroUuid(scState, tableHwnd).GetValueOrDefault()) != null) return;
            if (!_handFrame.HandInfo.HasHero()) return;

            if (_scStates.Any(m => m.Room.Command == Priority.Rank11 || m.Room.Command == Priority.Rank3)) return;

            _handFrame.HandInfo.SetHasHero(false);
            _handFrame.HandInfo.SetHeroNick(null);
        }

        private void UpdateTableInfo(RoomStateChange scState)
        {
            var isStraddleState = scState.Room.IsStraddleEnabled();
            // Nothing changes when the room's straddle flag agrees with the hand, or when an
            // earlier state carried command Rank11 or Rank3.
            if (isStraddleState == _handFrame.HandInfo.HasStraddle()) return;

            if (_scStates.Any(m => m.Room.Command == Priority.Rank11 || m.Room.Command == Priority.Rank3)) return;

            if (_handFrame.HandInfo.HasStraddle() && !isStraddleState)
            {
                _handFrame.HandInfo.VariantInfo.Blinds.Straddles.FirstStraddle = 0d;
                return;
            }

            if (!_handFrame.HandInfo.HasStraddle() & isStraddleState)
            {
                // A newly enabled straddle takes Settings.Straddle as its first straddle, unlike
                // the twice-small-blind value set in ExtractHandInfo.
                _handFrame.HandInfo.VariantInfo.Blinds.Straddles.FirstStraddle = scState.Room.Settings.Straddle;
            }
        }

        private bool UpdateBlindsInfo(RoomStateChange scState)
        {
            // Returns false when any of these is missing: a player with cards, the small blind,
            // the big blind, or the straddle when straddle is enabled. Every role that is found
            // still has its amount written to the initial frame, uncapped by stack.
            var isComplete = true;

            var cardsOwner = scState.Room.Players.FirstOrDefault(m => m.HasCards());
            if (cardsOwner == null)
            {
                isComplete = false;
            }
            else
            {
                _handFrame.GetPlayerFrame(cardsOwner.GetNick()).Info.HasCards = true;
            }

            var smallBlind = scState.FindSeatWithRoleA();
            if (smallBlind != null)
            {
                _handFrame.GetPlayerFrame(smallBlind.GetNick()).Info.SmallBlindAmount = scState.Room.Settings.SmallBlind;
            }
            else
            {
                isComplete = false;
            }

            var bigBlind = scState.FindSeatWithRoleB();
            if (bigBlind != null)
            {
                _handFrame.GetPlayerFrame(bigBlind.GetNick()).Info.BigBlindAmount = scState.Room.Settings.BigBlind;
                _handFrame.HandInfo.VariantInfo.Blinds.BigBlindId = bigBlind.User.Uuid;
            }
            else
            {
                isComplete = false;
            }

            if (scState.Room.IsStraddleEnabled())
            {
                var straddle = scState.FindSeatWithRoleC();
                if (straddle != null)
                {
                    _handFrame.GetPlayerFrame(straddle.GetNick()).Info.StraddleAmount =
                        scState.Room.Settings.Straddle * 2 * scState.Room.Settings.SmallBlind;
                }
                else
                {
                    isComplete = false;
                }
            }

            return isComplete;
        }

        private bool CanConvertInitialState()
        {
            // The initial frame can be emitted only when the big blind, a small blind player, a
            // big blind player, the straddle when the hand has one and the seating are all
            // present. When there is an ante, every player must also have paid it.
            if (_handFrame.GetBigBlind() == null)
            {
                return false;
            }

            if (!_handFrame.GetPlayers().Any(m => m.Info.IsSmallBlind()))
            {
                return false;
            }

            if (!_handFrame.GetPlayers().Any(m => m.Info.IsBigBlind()))
            {
                return false;
            }

            if (_handFrame.HandInfo.HasStraddle() && !_handFrame.GetPlayers().Any(m => m.Info.IsStraddle()))
            {
                return false;
            }

            if (_handFrame.State?.Seating == null)
            {
                return false;
            }

            return !_handFrame.HandInfo.VariantInfo.Blinds.HasAnte() || _handFrame.GetPlayers().All(HasPaidAnte);
        }

        public bool IsAnyPayerJoined(RoomStateChange scState)
        {
            // Seated players who are absent from the initial frame are the candidates.
            var joinedPlayers = scState.Room.GetSeatedPlayers().Where(IsNewPlayer).ToList();
            if (joinedPlayers.Count == 0)
            {
                return false;
            }

            foreach (var player in joinedPlayers.ToList())
            {
                if (_joinedPlayers.Contains(player.GetNick()))
                {
                    joinedPlayers.Remove(player);
                    continue;
                }

                // With no recorded state yet, any unrecorded candidate counts as joined.
                var lastState = _scStates.LastOrDefault();
                if (lastState == null)
                {
                    return true;
                }

                var index = scState.Room.Players.IndexOf(player);
                var previousPlayer = lastState.Room.Players.ElementAt(index);
                if (previousPlayer == null)
                {
                    return true;
                }

                // A candidate still counts as joined only while nobody in the last state had an
                // action value and every recorded state has a terminal command. A player who
                // appears once play is under way is remembered instead and never reported.
                if (!previousPlayer.GetActionValue().HasValue
                    && !lastState.Room.GetSeatedPlayers().Any(m => m.GetActionValue().HasValue)
                    && !_scStates.Any(m => !Actions.IsTerminal(m.Room.Command)))
                {
                    continue;
                }

                joinedPlayers.Remove(player);
                _joinedPlayers.Add(player.GetNick());
            }

            return joinedPlayers.Count > 0;
        }

        private bool HasPaidAnte(PlayerFrame playerFrame)
        {
            // The ante counts as paid when the stack is at most start stack minus ante, within
            // 1e-5. For example, start 100, ante 2 and stack 98 count as paid.
            return DoubleExtensions.IsLessOrEqual(playerFrame.Stack, playerFrame.Info.Stack - _handFrame.HandInfo.VariantInfo.Blinds.Ante, 1e-05);
        }

        private bool IsNewPlayer(ScPlayerState playerState)
        {
            // A player is new when no player in the initial frame has the same nick.
            return !_handFrame.GetPlayers().Any(m => m.Info.PlayerInfoCommon.Nick == playerState.GetNick());
        }
    }
}
