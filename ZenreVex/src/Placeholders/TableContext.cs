/*
 * Holds the state of one table window: the hand being tracked, game numbers from screen and from
 * dumps, dump bookkeeping used by DumpHandler, cached images and lobby state, and the sinks and
 * events that receive results. Hands leave through OnHandStateReceived, which raises
 * HandStateReceived for each one and forwards a completed hand to HandSink once per game number.
 * Completed hands without a game number go to HandDispatcher, whose extracted hands reach HandSink
 * through DispatchScreenedHand. Opening the lobby and detecting a rotation both call ResetSession,
 * which ends a hand in progress with a hand-end action before clearing hand state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Gurock.SmartInspect;
using ZenreVex.Config;
using ZenreVex.HandScreening;
using ZenreVex.Poker;
using Common;
using ActionFiltering;
using App.Choices;
using HandFrameBuilding;
using HandModels;
using App.Hud.Display;
using Screening;
using Size = System.Drawing.Size;
using Color = System.Drawing.Color;

namespace Placeholders
{
    public class TableContext
    {
        public event Action LobbyOpened;
        public event Action ContextCleared;
        public event Action<StacksizeChange> RotationDetected;
        public Rooms Room;
        public readonly TableProxyBase HandSink;
        public IntPtr TableHandle;
        public HandState CurrentHand;
        public static bool IsEnabled;
        public HandState PendingHand;
        public bool UsesCurrentHand;
        public event Action<LiveHandReceivedArgs> HandStateReceived;
        public long CurrentGameNumber;
        public long DumpGameNumber2;
        public Action<HandStateHolder> StateCallback;
        public TableInfo PendingState;
        public ScreenedTableInfo TableInfo;
        public bool IsSessionDirty;
        public BlindSettings LobbyState;
        /// <summary>
        /// DumpHandler compares only the first (ComparedBlockCount + 1) * 520 bytes of consecutive
        /// dumps, and 0 turns the comparison off so every dump is parsed. Opening the lobby resets
        /// it to 0.
        /// </summary>
        public int ComparedBlockCount;
        public bool? PendingFlag;
        public RoomStateChange HandSnapshot;
        public TableStatePacket ScreenedHand;
        public event Action<GameNumberHolder> GameNumberChanged;
        public SessionAdvanced Logger;
        public ScreenLogBuffer PokerMasterLog;
        public DealerDumpInfo DealerDump;
        public int ExpectedDumpTotal;
        public int DroppedCount;
        public Bitmap TableImage;
        public ScreenChangeDetector ScreenResult;
        public SeatSnapshot TableRotation;
        /// <summary>
        /// DumpsReceived counts dumps taken while the lobby is closed, and DumpsChanged counts
        /// those among them that DumpHandler went on to process.
        /// </summary>
        public int DumpsReceived;
        public int DumpsChanged;
        public int SkipCount;
        public TableStatePacket PendingScreenedHand;
        public RoomStateChange LastHand;
        public int HandCount;
        public PartialHandFrame PlayerState;
        public int ScreenedHands;
        public int Counter;
        public HandStacksizeState TableEvents;
        public int Generation;
        public HandFrameBuilder DealerState;
        /// <summary>
        /// The last dump DumpHandler processed. Null forces the next dump through, and ResetSession
        /// clears it.
        /// </summary>
        public DumpData LastDump;
        public HandKeyedCache HandBuffer = new HandKeyedCache();
        public SeatPlayerTracker HandStatesFlow;
        public HistoryMap ScreeningStats;
        public List<RoomStateChange> HandHistory = new List<RoomStateChange>();
        private HeroIdCache heroIdCache = Workflow.Get<HeroIdCache>();
        private PlayerId heroId;
        private bool isPending;
        public bool IsRotated;
        public BelatedHandCache HandDispatcher;
        private bool isLobbyOpen;
        /// <summary>
        /// Game numbers already forwarded to HandSink as completed. OnHandStateReceived and
        /// DispatchScreenedHand share it so each game number is forwarded once, and it grows until
        /// ResetSession clears it.
        /// </summary>
        public List<long> ScreenedGameNumbers = new List<long> ();

        /// <summary>
        /// DispatchScreenedHand is registered with HandDispatcher here, so hands it extracts can
        /// reach HandSink.
        /// </summary>
        public TableContext(Rooms room, SessionAdvanced logger = null, TableProxyBase handSink = null)
        {
            this.Room = room;
            this.HandSink = handSink;
            this.HandDispatcher = new BelatedHandCache(logger);
            this.HandDispatcher.SubscribeExtracted(this.DispatchScreenedHand);
            this.Logger = logger;
            this.HandStatesFlow = new SeatPlayerTracker(this);
            this.ScreeningStats = new HistoryMap();
        }
        public long CurrentGameNumber2()
        {
            return CurrentGameNumber;
        }
        /// <summary>
        /// Watch logs every call, but GameNumberChanged fires only when the number differs.
        /// ResetSession's call with 0 therefore fires it only if a number was set.
        /// </summary>
        public void CurrentGameNumber2(long gameNumber)
        {
            bool changed = CurrentGameNumber != gameNumber;
            CurrentGameNumber = gameNumber;
            Logger?.Watch("Current gamenumber", gameNumber);
            if (changed) GameNumberChanged?.Invoke(new GameNumberHolder { GameNumber = gameNumber });
        }
        public void AddGameNumberHandler(Action handler)
        {
            // The wrapping lambda is not kept, so this subscription cannot be removed later.
            GameNumberChanged += _ => handler();
        }
        /// <summary>
        /// The handler sees every hand state the context receives, so it learns each new game
        /// number with its hand.
        /// </summary>
        public void AddGameNumberHandler(Action<LiveHandReceivedArgs> handler)
        {
            HandStateReceived += handler;
        }
        public void AddContextClearedHandler(Action handler)
        {
            ContextCleared += handler;
        }
        public long DumpGameNumber()
        {
            return DumpGameNumber2;
        }
        /// <summary>
        /// Unlike the screen game number, setting this raises no event.
        /// </summary>
        public void DumpGameNumber(long gameNumber)
        {
            DumpGameNumber2 = gameNumber;
            Logger?.Watch("Current gamenumber from dumps", gameNumber);
        }
        public RoomStateChange GetLastHand()
        {
            return HandHistory.LastOrDefault();
        }
        public PlayerId GetHeroId()
        {
            return this.heroId;
        }
        /// <summary>
        /// Null clears only the local id, and only a non-null id is added to the shared hero id
        /// cache under this room.
        /// </summary>
        public void SetHeroId(PlayerId playerId)
        {
            this.heroId = playerId;
            if (playerId != null) this.heroIdCache.AddHeroId(playerId, Room);
        }
        public bool IsPending()
        {
            return this.isPending;
        }
        public void IsPending(bool pending)
        {
            this.isPending = pending;
        }
        public bool IsLobbyOpen()
        {
            return this.isLobbyOpen;
        }
        /// <summary>
        /// Only a closed-to-open change runs the reset. LobbyOpened and HandSink are notified
        /// before ResetSession, so they still see the old hand state, and the fields cleared after
        /// it are the ones ResetSession leaves alone.
        /// </summary>
        public void IsLobbyOpen(bool open)
        {
            if (open && !isLobbyOpen) // если открыто
            {
                isLobbyOpen = true;
                LobbyOpened?.Invoke();
                HandSink?.OnLobbyOpened(this);
                Logger?.LogVerboseColored("Lobby is opened", Color.BlueViolet);
                this.ResetSession();
                PendingState = null;
                TableInfo = null;
                IsSessionDirty = false;
                HandBuffer = new HandKeyedCache();
                LobbyState = null;
                ComparedBlockCount = 0;
                PendingFlag = null;
                this.SetHeroId(null);
            }
            // This runs on every call, so each call clears the pending flag, whether it opens,
            // closes or repeats the state.
            isPending = false;
            isLobbyOpen = open;
        }
        /// <summary>
        /// UsesCurrentHand picks which hand supplies the dealer, and the result is null when that
        /// hand or its dealer is missing.
        /// </summary>
        public int? GetDealerSeat()
        {
            if (UsesCurrentHand) return CurrentHand?.Players.Dealer()?.GetSeatNmb();
            return PendingHand?.Players?.Dealer()?.GetSeatNmb();
        }
        public void ResetSession()
        {
            // A hand still in progress is marked completed and sent with a HandEndLive action
            // before the fields are cleared, so listeners and HandSink see it end.
            if (CurrentHand != null)
            {
                if (CurrentHand.IsInProgress)
                {
                    CurrentHand.IsCompleted = true;
                    var args = new LiveHandReceivedArgs();
                    args.TableCtx = this;
                    args.Hand = CurrentHand;
                    args.LiveActions = new List<JalriVo.ILiveAction> { new JalriVo.HandEndLive() };
                    OnHandStateReceived(args);
                }
            }
            CurrentHand = null;
            PendingHand = null;
            UsesCurrentHand = false;
            // The game numbers are reset through their setters so the change event and the watches
            // are updated.
            CurrentGameNumber2(0L);
            DumpGameNumber(0L);
            this.HandSnapshot = null;
            this.ScreenedHand = null;
            this.PendingScreenedHand = null;
            this.LastHand = null;
            this.PlayerState = null;
            this.TableEvents = null;
            this.HandHistory.Clear();
            this.LastDump = null;
            // ContextCleared handlers run after the hand fields, history and LastDump are cleared,
            // but before HandDispatcher is cleared and HandStatesFlow is replaced.
            ContextCleared?.Invoke();
            this.HandDispatcher.Clear();
            this.TableRotation = null;
            IsRotated = false;
            ScreeningStats = new HistoryMap();
            HandStatesFlow = new SeatPlayerTracker(this);
            ScreenedGameNumbers.Clear();
            Logger?.LogVerboseColored("HandStatesFlow has been cleared", Color.BlueViolet);
        }

        public void SetPendingScreenedHand(TableStatePacket packet)
        {
            this.PendingScreenedHand = packet;
        }
        public void AddHandToHistory(RoomStateChange change)
        {
            this.HandHistory.Add(change);
        }
        /// <summary>
        /// The previous bitmap is disposed, so the context owns the image it is given, and passing
        /// the same instance again would dispose it.
        /// </summary>
        public void SetTableImage(Bitmap image)
        {
            TableImage?.Dispose();
            this.TableImage = image;
        }
        /// <summary>
        /// Same ownership rule as SetTableImage: the previous frame is disposed when a new one is
        /// set.
        /// </summary>
        public void SetScreenResult(ScreenChangeDetector frame)
        {
            ScreenResult?.Dispose();
            this.ScreenResult = frame;
        }
        public void OnHandStateReceived(LiveHandReceivedArgs args)
        {
            // HandStateReceived fires for every hand, including repeats of an already completed
            // game number.
            if (args.Hand != null && args.Hand.IsCompleted) Logger?.IncCounter("Hands screened");
            HandStateReceived?.Invoke(args);
            // A known game number lets HandDispatcher release hands it holds.
            if (args.Hand != null && args.Hand.Info.GetGameNumber() != 0) HandDispatcher.ExtractBelatedHands(args.Hand.Info.GetGameNumber());
            if (args.Hand != null && args.Hand.IsCompleted) // screened complete hand
            {
                // A completed hand whose non-zero game number is already in ScreenedGameNumbers is
                // dropped. For example, a second completed hand #123 is logged and skipped.
                if (this.ScreenedGameNumbers.Contains(args.Hand.Info.GetGameNumber()) && args.Hand.Info.GetGameNumber() != 0) // hand has already been screened
                {
                    Logger?.LogVerbose("Skipped in Context.OnHandStateScreened because a completed hand with the same gamenumber has been already handled");
                    return;
                }
                if (args.Hand.Info.GetGameNumber() != 0) this.ScreenedGameNumbers.Add(args.Hand.Info.GetGameNumber());
                Logger?.LogVerboseColored($"Extracted hand #{args.Hand.Info.GetGameNumber()}", Color.LightGreen);
                // Without a game number the hand is not recorded in ScreenedGameNumbers; it goes
                // to HandDispatcher instead of HandSink.
                if (args.Hand.Info.GetGameNumber() == 0) HandDispatcher.AddHand(args.Hand);
                else HandSink?.OnHandCompleted(new CompletedHandArgs { Context = this, Hand = args.Hand });
            }
            else // incomplete hand
            {
                // Incomplete hands always go to HandSink.OnHandUpdated, with no de-duplication.
                HandSink?.OnHandUpdated(args);
            }
        }
        /// <summary>
        /// Uses the same ScreenedGameNumbers check as OnHandStateReceived, so a hand already
        /// forwarded there is not sent again.
        /// </summary>
        private void DispatchScreenedHand(HandState hand)
        {
            if (!this.ScreenedGameNumbers.Contains(hand.Info.GetGameNumber()))
            {
                this.ScreenedGameNumbers.Add(hand.Info.GetGameNumber());
                HandSink?.OnHandCompleted(new CompletedHandArgs { Context = this, Hand = hand });
            }
        }

        public void LogScreenedObject(RawMessage message)
        {
            // The config flag is read on every call, so logging follows changes to it at once.
            if (ConfigLogging.I.IsPokerMasterLoggingEnabled)
            {
                PokerMasterLog?.Add(new ScreenLogObject(message, this.TableHandle));
            }
        }
        public void OnRotationDetected(StacksizeChange change)
        {
            Logger?.LogVerboseColored("Rotation detected", Color.BlueViolet);
            Logger?.LogCustomContext(Level.Verbose, "StacksizeRotationTableResult", LogEntryType.Object, change.Log(new InspectorViewerContext()));
            RotationDetected?.Invoke(change);
            // IsRotated is set after ResetSession, because ResetSession clears it.
            this.ResetSession();
            IsRotated = true;
        }
        public void SetTableSize(Size size)
        {
            HandSink?.OnTableSizeChanged(size);
        }
    }
}
