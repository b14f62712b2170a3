/*
 * Turns two kinds of per-frame input for one table into events: structured frame dumps (table
 * packet, game number, occupied seats, pocket cards) and OCR table states. ProcessFrameDump checks
 * table changes against screening stats and stack sizes, raises a game-number change when the
 * dealer moved as expected, learns the hero id, and creates and updates the shared SeatsSet before
 * raising seat, player and pocket-card events. ProcessFrameOcr drops unusable OCR states and
 * builds one PartialHandFrame per accepted state, but only once a dump has created Seats. Both
 * entry points run under one lock and keep their state in the TableContext. Seats is dropped on
 * each context game-number change or clear, so the next dump rebuilds it.
 */
using System;
using System.Drawing;
using System.Linq;
using App.Choices;
using App.Hud.Display;
using ActionFiltering;
using HandHistoryExport;
using Placeholders;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.HandScreening;
using Common;
using Gurock.SmartInspect;

namespace HandFrameBuilding {
    /// <summary>
    /// Keeps only Seats, the two trackers and a lock of its own; hands, hero id, game number and
    /// table info all live in the shared TableContext.
    /// </summary>
    public class HandFrameBuilder {
        private readonly TableContext _context;

        /// <summary>
        /// Null until a dump supplies a size (the context's ComparedBlockCount or the packet's
        /// table size); both context handlers set it back to null, so it lives for one game number
        /// at most.
        /// </summary>
        public SeatsSet Seats;

        /// <summary>
        /// Receives every OCR state, tagged with the current game number, before any of
        /// ProcessFrameOcr's skip checks run.
        /// </summary>
        public RecordLog OcrTracker = new RecordLog();
        public EventLog SeatTracker = new EventLog();

        /// <summary>
        /// Serialises ProcessFrameDump and ProcessFrameOcr so that interleaved frames cannot change
        /// the context and Seats halfway through a step.
        /// </summary>
        private readonly object _sync = new object();

        /// <summary>
        /// Raised once per OCR state that passes every guard in ProcessFrameOcr while Seats exists.
        /// </summary>
        public event Action<PartialHandFrame> OnPlayerOnlyHandStateCreated;
        public event Action<SessionResetArgs> OnSessionReset;
        public event Action<SeatsSetChangedEventArgs> OnSeatsSetChanged;
        public event Action<TableChangedEventArgs> OnTableChanged;
        /// <summary>
        /// Begin carries the new game number and End the previous one, which is 0 for the first
        /// number detected.
        /// </summary>
        public event Action<TimeRange> OnGameNumberChanged;
        public event Action<PocketCardsMessage> OnPocketsDetected;
        /// <summary>
        /// OnSeatsVerified and OnPlayersVerified are raised one or the other for each dump handled
        /// while Seats exists.
        /// </summary>
        public event Action<ActionBatch> OnSeatsVerified;
        public event Action<PlayersVerifiedEventArgs> OnPlayersVerified;

        /// <summary>
        /// Serves as the table on each partial frame and as the seat count that the first game
        /// number must match.
        /// </summary>
        private TableInfo PendingTable {
            get { return _context.PendingState; }
        }

        /// <summary>
        /// Registers this builder as the context's DealerState; both subscribed handlers clear
        /// Seats, so Seats never outlives a game-number change or a context clear.
        /// </summary>
        public HandFrameBuilder(TableContext context) {
            _context = context;
            context.DealerState = this;
            context.AddGameNumberHandler(new Action(this.ContextOnGameNumberChanged));
            context.AddContextClearedHandler(new Action(this.ContextOnCleared));
        }

        /// <summary>
        /// The steps run in a fixed order: table detection, game number, hero id, Seats creation,
        /// then seat updates and events. Later steps read what earlier ones store in the context. A
        /// null dump throws inside the lock, and an open lobby ends the call before anything
        /// changes.
        /// </summary>
        public void ProcessFrameDump(FrameDumpExtra frameDump) {
            lock (this._sync) {
                if (frameDump == null) {
                    throw new ArgumentNullException("frameDump");
                }
                if (this._context.IsLobbyOpen()) {
                    this._context.Logger?.LogVerbose("Skipped because lobby is opened");
                    return;
                }

                // Falls back to the context's ComparedBlockCount when the packet or its size is
                // missing; a capacity of 0 skips all change checks once a pending table exists.
                int playersSetCapacity = frameDump.TablePacket?.TableSize?.Current() ?? this._context.ComparedBlockCount;

                // Table packets count only when they are multi-table and their session is correct;
                // any other dump goes straight to game-number handling.
                if (frameDump.TablePacket != null && frameDump.TablePacket.IsMultiTable() && frameDump.TablePacket.IsSessionCorrect()) {
                    TableInfo currentTableInfo = TableInfo.FromPacket(frameDump.TablePacket);
                    // With no pending table yet, the first packet raises OnTableChanged only,
                    // without a session reset.
                    if (this._context.PendingState == null) {
                        if (currentTableInfo != null) {
                            this._context.Logger?.LogColoredObj(Level.Message, "Detected First TableInfo", currentTableInfo, Color.AntiqueWhite);
                            OnTableChanged?.Invoke(new TableChangedEventArgs() {TableInfo = currentTableInfo});
                        }
                    }
                    else if (playersSetCapacity != 0) {
                        // Asks whether the screening stats, which ProcessFrameOcr feeds through
                        // AddState, hold a state matching this dump; the three change branches
                        // below use the answer.
                        bool overrideVerifiedSeats = this._context.ScreeningStats.HasMatchingState(frameDump, playersSetCapacity, 3);
                        if (!currentTableInfo.MatchesSettings(this._context.PendingState)) {
                            // A match means the stacks buffered for the new settings agree with
                            // this dump.
                            bool stackSizesMatched = frameDump.IsStackSizesMatched(this._context.HandBuffer.GetStackSizes(currentTableInfo.ToSettings()));
                            // First branch: in a clean session, differing settings with unmatched
                            // stacks switch tables at once, with event and session reset.
                            if (!this._context.IsSessionDirty && !stackSizesMatched) {
                                this._context.Logger?.LogColoredObj(Level.Verbose, "Detected new TableInfo while previous tableInfo wasn't confirmed by stacksizes", currentTableInfo, Color.AntiqueWhite);
                                this._context.HandBuffer.RegisterCurrentTable(currentTableInfo.ToSettings(), frameDump);
                                OnTableChanged?.Invoke(new TableChangedEventArgs() {
                                    TableInfo = currentTableInfo,
                                    GameNumber = frameDump.GameNumber != null && frameDump.GameNumber.IsValid() ? frameDump.GameNumber.Current() : 0L
                                });
                                this._context.ResetSession();
                            }
                            else if (!stackSizesMatched && overrideVerifiedSeats
                                     && (this._context.TableInfo == null || frameDump.TablePacket.Name != null && frameDump.TablePacket.Name.Current() != this._context.TableInfo.Name?.Current())) {
                                // Second branch: stores the packet as a candidate when there is no
                                // stored table or its name differs; no event is raised yet.
                                this._context.TableInfo = frameDump.TablePacket;
                                this._context.HandBuffer.RegisterCurrentTable(currentTableInfo.ToSettings(), frameDump);
                                this._context.Logger?.LogColoredObj(Level.Verbose, "Detected new TableInfo", currentTableInfo, Color.AntiqueWhite);
                            }
                            else if (overrideVerifiedSeats && (!stackSizesMatched || frameDump.ForceTableUpdate.HasValue && frameDump.ForceTableUpdate.Value)) {
                                // Third branch: builds up confirmations on the stored candidate,
                                // either when stacks do not match or when the dump forces a table
                                // update.
                                if (this._context.TableInfo == null) {
                                    this._context.TableInfo = frameDump.TablePacket;
                                }
                                else {
                                    this._context.TableInfo.Update(frameDump.TablePacket);
                                }
                                this._context.HandBuffer.RegisterCurrentTable(currentTableInfo.ToSettings(), frameDump);
                                int confirmations = this._context.TableInfo.GetConfirmations();
                                // Event and reset wait until GetConfirmations reports 2 or more,
                                // so one frame on its own cannot switch the table through this
                                // branch.
                                if (confirmations >= 2) {
                                    TableInfo confirmedTableInfo = TableInfo.FromPacket(this._context.TableInfo);
                                    this._context.Logger?.LogColoredObj(Level.Verbose, string.Format("Detected new TableInfo and confirmed {0} times", confirmations), confirmedTableInfo, Color.AntiqueWhite);
                                    OnTableChanged?.Invoke(new TableChangedEventArgs() {
                                        TableInfo = confirmedTableInfo,
                                        GameNumber = frameDump.GameNumber != null && frameDump.GameNumber.IsValid() ? frameDump.GameNumber.Current() : 0L
                                    });
                                    this._context.ResetSession();
                                }
                            }
                        }
                        else if (this._context.TableInfo?.Name?.Current() != null && currentTableInfo.TableName != this._context.TableInfo.Name.Current()) {
                            this._context.TableInfo.MarkOutdated();
                        }

                        // The non-short-circuit & evaluates both sides. A dirty session disables
                        // the immediate switch above, so later mismatches must go through the
                        // confirmation branches.
                        if (this._context.PendingState.MatchesSettings(currentTableInfo) & overrideVerifiedSeats) {
                            this._context.IsSessionDirty = true;
                        }
                    }
                }

                // Accepts a number 1 or 2 ahead of the context's, such as 1001 or 1002 after 1000,
                // but not 1003 or 999. With no number yet, it needs a valid frame number and the
                // seat count of the pending table.
                if (frameDump.GameNumber != null &&
                    (frameDump.GameNumber.Current() - this._context.CurrentGameNumber2() == 1L || frameDump.GameNumber.Current() - this._context.CurrentGameNumber2() == 2L || (this._context.CurrentGameNumber2() == 0L && frameDump.GameNumber.IsValid() && PendingTable != null && frameDump.HasSeatCount(PendingTable.TableSize)))
                   ) {
                    // Kept as a long for the event and log, like the context's number.
                    long gameNumber = frameDump.GameNumber.Current();

                    // Zero means the context has no game number yet.
                    long oldGamenumber = this._context.CurrentGameNumber2();
                    // The first number is raised and verified with no dealer check.
                    if (oldGamenumber == 0L) {
                        this._context.Logger?.LogVerboseColored(string.Format("Detected initial gameNumber = {0}", gameNumber), Color.AntiqueWhite);
                        OnGameNumberChanged?.Invoke(new TimeRange {Begin = gameNumber, End = oldGamenumber});
                        frameDump.GameNumber.MarkVerified();
                    }
                    else {
                        // Later numbers are raised only when the dump's dealer position agrees
                        // with the context's dealer seat.
                        int? dealerSeat = this._context.GetDealerSeat();
                        if (dealerSeat.HasValue) {
                            int dealerSeatIndex = frameDump.OccupiedSeats.DealerSeatIndex();
                            if (dealerSeatIndex != -1) {
                                int firstSeatIndex = 0;
                                PlayerId heroId = this._context.GetHeroId() ?? frameDump.OccupiedSeats.Hero()?.Identity.ToPlayerId();
                                if (heroId != null) {
                                    firstSeatIndex = frameDump.OccupiedSeats.GetTablePositionIndex(heroId).GetValueOrDefault();
                                }

                                // Adds 1 to the dealer index and shifts it relative to the hero's
                                // table position; with no known hero, the shift starts from index
                                // 0.
                                if (IntegerExtensions.ShiftSeatNmb(dealerSeatIndex + 1, firstSeatIndex, this._context.ComparedBlockCount) == dealerSeat) {
                                    if (oldGamenumber < gameNumber) {
                                        // This only logs, and only when no current hand is in use.
                                        if (!this._context.UsesCurrentHand || this._context.CurrentHand == null) {
                                            this._context.Logger?.LogVerboseColored(string.Format("Detected new gameNumber = {0}", gameNumber), Color.AntiqueWhite);
                                        }
                                    }
                                    // The number must grow before the change is raised and
                                    // verified, so a repeated or lower number changes nothing.
                                    if (oldGamenumber < gameNumber) {
                                        OnGameNumberChanged?.Invoke(new TimeRange {Begin = gameNumber, End = oldGamenumber});
                                        frameDump.GameNumber.MarkVerified();
                                    }
                                }
                            }
                        }
                    }

                    // The dealer is recorded for every accepted number, even when no change was
                    // raised; ProcessFrameOcr later reads it to fill in a missing dealer.
                    PlayerSeatState dealer = frameDump.OccupiedSeats.Dealer();
                    if (dealer != null) {
                        this._context.DealerDump = new DealerDumpInfo() {
                            DealerIdInfo = dealer.Identity.ToPlayerId(),
                            GameNumber = frameDump.GameNumber.Current(),
                            SourceDump = frameDump
                        };
                    }
                }

                // This only logs the mismatch; the matching early return comes later, after hero
                // detection and Seats creation.
                if (this._context.CurrentGameNumber2() != 0L) {
                    long currentGameNumber = this._context.CurrentGameNumber2();
                    long? frameGameNumber = frameDump.GameNumber?.Current();
                    if (currentGameNumber != frameGameNumber) {
                        this._context.Logger?.LogVerbose(string.Format("Skipped because _context.CurrentGamenumber={0} and  frameDump.GameNumber?.Value={1}. Frame gamenumber is not the same", this._context.CurrentGameNumber2(), frameDump.GameNumber?.Current()));
                    }
                }

                // The hero is taken once, from the first dump whose hero has a non-zero uuid; it
                // is marked verified, the context is set pending, and the hero is passed on to
                // Seats if Seats exists.
                if (this._context.GetHeroId() == null) {
                    PlayerSeatState playerIdInfoHero = frameDump.OccupiedSeats.Hero();
                    if (playerIdInfoHero != null && playerIdInfoHero.Identity != null && playerIdInfoHero.Identity.Uuid != null && playerIdInfoHero.Identity.Uuid.Current() != 0) {
                        this._context.SetHeroId(playerIdInfoHero.Identity.ToPlayerId());
                        this._context.GetHeroId().IsHeroVerified = true;
                        this._context.IsPending(true);
                        Seats?.SetHero(this._context.GetHeroId());
                        this._context.Logger?.LogMessageColored(string.Format("Detected HeroUuid = {0}", this._context.GetHeroId().Uuid), Color.AntiqueWhite);
                    }
                }

                // Sized from ComparedBlockCount when that is non-zero, otherwise from the packet's
                // table size, which needs a correct session.
                if (Seats == null) {
                    if (this._context.ComparedBlockCount != 0 || frameDump.TablePacket?.TableSize != null && frameDump.TablePacket.IsSessionCorrect()) {
                        Seats = new SeatsSet(this._context.ComparedBlockCount != 0 ? this._context.ComparedBlockCount : frameDump.TablePacket.TableSize.Current());
                    }
                }

                if (Seats == null) {
                    this._context.Logger?.LogVerbose("Skipped because SeatsSet is null");
                }

                if (Seats != null) {
                    // Frames from another game number stop here; a frame with no number also
                    // differs, because comparing a long with a null long? gives not-equal.
                    if (this._context.CurrentGameNumber2() != 0L) {
                        long currentGameNumber = this._context.CurrentGameNumber2();
                        long? frameGameNumber = frameDump.GameNumber?.Current();
                        if (currentGameNumber != frameGameNumber) {
                            return;
                        }
                    }

                    // The change event is raised only when Update reports a change.
                    if (Seats.Update(frameDump, this._context) && this.Seats != null) {
                        this._context.Logger?.LogColoredObj(Level.Verbose, "Seats Updated", Seats, Color.AntiqueWhite);
                        OnSeatsSetChanged?.Invoke(new SeatsSetChangedEventArgs()
                        {
                            FrameDump = frameDump,
                            SeatsSet = Seats,
                            GameNumber = frameDump.GameNumber?.Current() ?? 0L
                        });
                    }

                    if (this.Seats != null) {
                        // Seats count as verified when the dump says so and its seat count matches
                        // ComparedBlockCount, or when the players with a uuid number exactly
                        // ComparedBlockCount. Otherwise only the players found in Seats are
                        // reported.
                        if (frameDump.IsSeatsVerified() && frameDump.HasSeatCount(this._context.ComparedBlockCount) || frameDump.OccupiedSeats.Players.Count(p => p.Identity.Uuid != null) == this._context.ComparedBlockCount) {
                            OnSeatsVerified?.Invoke(new ActionBatch()
                            {
                                Items = this.Seats.VerifiedSeats.NotNull().ToList()
                            });
                        }
                        else {
                            OnPlayersVerified?.Invoke(new PlayersVerifiedEventArgs()
                            {
                                VerifiedPlayers = new PlayerIdInfoSet(frameDump.OccupiedSeats.Players.Where(SoftByHardFilter).ToList(p => p.Identity.ToPlayerId()))
                            });
                        }

                        // Pockets shorter than four characters after trimming are ignored.
                        foreach (PlayerSeatState pocketInfo in frameDump.OccupiedSeats.Players.Where(p => p.PocketCards != null)) {
                            var p = pocketInfo.PocketCards.AsString();
                            if (p != null && p.Trim().Length >= 4) {
                                // The same uuid is passed for both lookup arguments.
                                if (Seats.FindSeatNmb(pocketInfo.Identity.Uuid?.Current(), pocketInfo.Identity.Uuid?.Current(), out int seat_nmb)) {
                                    string s = pocketInfo.PocketCards.AsString().Trim();
                                    HandPlayer handPlayer = this._context.CurrentHand?.Players.FindBySeatNmbOrDefault(seat_nmb);
                                    if (handPlayer != null) {
                                        // Raised only when the current hand has a player in that
                                        // seat whose stored abbreviation differs, so repeated
                                        // frames with the same cards stay quiet.
                                        if (handPlayer.PocketCards?.AbbreviationAhJs != s) {
                                            this._context.Logger?.LogVerbose(string.Format("Extracted pockets [{0}] for seat #{1}", s, seat_nmb), Color.AntiqueWhite);
                                            OnPocketsDetected?.Invoke(new PocketCardsMessage()
                                            {
                                                StringPockets = pocketInfo.PocketCards.AsString().Trim(),
                                                SeatNumber = seat_nmb,
                                                GameNumber = frameDump.GameNumber?.Current() ?? 0L
                                            });
                                        }
                                    }
                                }
                            }
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A series of guards each log and return; a state that passes them all feeds the screening
        /// stats and, when Seats exists, emits a partial hand frame.
        /// </summary>
        public void ProcessFrameOcr(TableState frameOcr) {
            lock (this._sync) {
                OcrTracker.Append(frameOcr, this._context.CurrentGameNumber2());

                // A state showing more than one dealer is dropped.
                if (frameOcr.Seats.DealersCount() > 1) {
                    this._context.Logger?.LogVerbose(string.Format("Skipped because frameOcr.DealersCount = {0} ({1})", frameOcr.Seats.DealersCount(), "HandFramePartialBuilder"));
                    return;
                }

                // Dropped when any seat has no sitting-out value, unless that seat's IsBigBlind
                // flag reads true.
                if (frameOcr.Seats.All.Any(seat => seat.IsSittingOut == null && !(seat.IsBigBlind?.Current() ?? false))) {
                    this._context.Logger?.LogVerbose("Skipped because the flag ParticipateInHand is unknown for some player (HandFramePartialBuilder)");
                    return;
                }

                // A state with an active seat needs a known hero id first.
                if (frameOcr.HasActiveSeat() && this._context.GetHeroId() == null) {
                    this._context.Logger?.LogVerbose("Skipped because hero id has not defined yet in the context. (HandFramePartialBuilder)");
                    return;
                }

                bool isPreResultState = false;
                // When SecondFlag is not true, no player is all-in and CanStart is false, the
                // state is kept only if FirstFlag is true, and then as a pre-result frame.
                if (!(frameOcr.SecondFlag?.Current() ?? false) && !frameOcr.Seats.IsAllInPlayerExists() && !frameOcr.CanStart()) {
                    if (frameOcr.FirstFlag?.Current() ?? false) {
                        this._context.Logger?.LogVerbose("No active player but the state is a preresult state");
                        isPreResultState = true;
                    }
                    else {
                        this._context.Logger?.LogVerbose("Skipped because not active player and is neither a result nor an allin state (HandFramePartialBuilder)");
                        return;
                    }
                }

                // Stored even when Seats is null; ProcessFrameDump's HasMatchingState compares
                // dumps against these states.
                this._context.ScreeningStats.AddState(this._context.CurrentGameNumber2(), frameOcr.Seats.ToSeatMap(this._context.ComparedBlockCount));

                if (Seats != null) {
                    Seat heroSeat = frameOcr.Seats.HeroOrDefault();
                    if (heroSeat != null) {
                        HandState hand = this._context.CurrentHand ?? this._context.PendingHand;
                        int? heroSeatNumber = hand?.Players.Hero()?.GetSeatNmb();
                        // OCR updates Seats only when the hero's OCR seat equals the hero seat of
                        // the current hand, or of the pending hand when there is no current one.
                        if (heroSeatNumber.HasValue && heroSeatNumber.Value == heroSeat.SeatNumber) {
                            Seats.Update(frameOcr, this._context);
                        }
                    }
                    // CurrentStreet is half the length of the Notes text, so six characters give
                    // (Streets)3; empty or blank text gives 0.
                    PartialHandFrame handFrame = new PartialHandFrame() {
                        Table = PendingTable,
                        Board = frameOcr.Notes?.Current(),
                        GameNumber = this._context.CurrentGameNumber2(),
                        CurrentStreet = (Streets)(string.IsNullOrWhiteSpace(frameOcr.Notes?.Current()) ? 0 : frameOcr.Notes.Current().Length / 2),
                        Timestamp = frameOcr.Timestamp,
                        IsResultFrame = frameOcr.SecondFlag != null && frameOcr.SecondFlag.Current(),
                        IsPreResultFrame = isPreResultState
                    };

                    // One FrameSeat is built per OCR seat, and its player is looked up in Seats by
                    // seat number.
                    foreach (Seat pti in frameOcr.Seats.All) {
                        PlayerIdentity player = this.Seats.FindByPlayerIDOrDefault(pti.SeatNumber)?.GetPlayer();
                        FrameSeat pocket1 = new FrameSeat();
                        pocket1.Player = player;
                        pocket1.SeatNumber = pti.SeatNumber;
                        pocket1.ParticipateInHand = pti.IsBigBlind?.Current();
                        // Stack stays null when chips are missing or invalid, so an unread value
                        // is not taken as zero.
                        pocket1.Stack = pti.Chips != null && pti.Chips.IsValid() ? (double?)pti.Chips.Current() : new double?();
                        // Set only when the trimmed text is at least four characters long, and
                        // otherwise null.
                        pocket1.PocketsAsString = pti.Name != null && pti.Name.Current().Trim().Length >= 4 ? pti.Name.Current().Trim() : null;
                        pocket1.Displayed = pti.IsAllIn?.Current();
                        pocket1.Dealer = pti.IsActive?.Current();
                        pocket1.SittingOut = pti.IsSittingOut?.Current();
                        pocket1.Winner = pti.IsWinner?.Current();
                        // Null when no last action was read, true only for Fold.
                        pocket1.IsFolded = pti.LastAction == null ? (bool?)null : pti.LastAction.Current() == LastActionStates.Fold;
                        // Null without pockets; otherwise true unless the player is the hero under
                        // the room-dependent check, so an unknown player counts as shown.
                        pocket1.Cards.IsShowdown = pocket1.PocketsAsString == null ? (bool?)null : player?.IsHero(handFrame.Table != null && RoomAttributeExtensions.HasPokerMasterAlternative(handFrame.Table.Room)) != true;
                        FrameSeat pocket2 = pocket1;
                        // Bet is copied when Displayed is unknown or true, and forced to false
                        // when Displayed is false.
                        if (!pocket2.Displayed.HasValue || pocket2.Displayed.Value)
                            pocket2.Bet = pti.IsDealer?.Current();
                        else
                            pocket2.Bet = new bool?(false);
                        // Counts seats flagged as participating plus the hero's seat; the count
                        // starts null and becomes 1 on the first hit.
                        if ((pocket2.ParticipateInHand.HasValue && pocket2.ParticipateInHand.Value) || player != null && player.IsHero(handFrame.Table != null && RoomAttributeExtensions.HasPokerMasterAlternative(handFrame.Table.Room)))
                            handFrame.Seats.ParticipantCount = handFrame.Seats.ParticipantCount.GetValueOrDefault() + 1;
                        handFrame.Seats.Items.Add(pocket2);
                    }

                    // The dealer from the last dump fills in only when the frame has no dealer and
                    // no pending hand exists yet.
                    if (handFrame.Seats.Dealer() == null && this._context.PendingHand == null && this._context.DealerDump != null) {
                        FrameSeat dealerPocket = handFrame.Seats.FindByPlayerId(this._context.DealerDump.DealerIdInfo);
                        if (dealerPocket != null) {
                            dealerPocket.Dealer = new bool?(true);
                            this._context.Logger?.LogVerboseColored(string.Format("DealerSeatNmb = \"{0}\" is extracted from dump before PlayersOnlyHandState has been built", dealerPocket.SeatNumber), Color.AntiqueWhite);
                        }
                    }

                    // HandCount numbers each emitted partial frame in the log.
                    ++this._context.HandCount;
                    this._context.Logger?.IncCounter("HandFramePartial");
                    this._context.Logger?.LogCustomContext(Level.Verbose, string.Format("HandFramePartial #{0}", this._context.HandCount), LogEntryType.Object, handFrame.LogFrame(new InspectorViewerContext()));
                    OnPlayerOnlyHandStateCreated?.Invoke(handFrame);
                }
                else
                    this._context.Logger?.LogVerbose("Skipped because not all seats are known");
            }
        }

        /// <summary>
        /// Dropping Seats here makes the next dump create a new SeatsSet for the new game.
        /// </summary>
        private void ContextOnGameNumberChanged() {
            Seats = null;
        }

        private void ContextOnCleared() {
            Seats = null;
        }

        /// <summary>
        /// Keeps players whose id is found in Seats; it is called only inside the Seats != null
        /// block of ProcessFrameDump.
        /// </summary>
        private bool SoftByHardFilter(PlayerSeatState player) {
            return Seats.FindSeatNmb(player.Identity.ToPlayerId());
        }
    }
}
