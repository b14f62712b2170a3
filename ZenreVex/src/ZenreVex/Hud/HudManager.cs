/*
 * Routes dynamic message sequences, PartyPoker hands, live hands and auto-imported hands to one
 * TableHudManager per table window handle, creating it on first use and disposing it when
 * HudBaseController reports the window closed. Each routing method works under one shared lock: it
 * fetches the table manager, uses processedGameNumbers so a game is announced or taken up once,
 * and starts a background task for the actual processing. Auto-imported hands must first have
 * their window found, from the hand, through the injected finder, or by text matching for
 * PokerMaster. HUD element moves arriving through the event aggregator are applied to
 * ConfigHudPositions and saved per event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ActionFiltering;
using App.Hud.Display;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Poker;
using HandModels;
using HandTitleParsers;
using HudBase;

namespace ZenreVex.Hud
{
    public class HudManager
    {
        public Dictionary<IntPtr, TableHudManager> TableHudManagers = new Dictionary<IntPtr, TableHudManager>();

        private readonly IConverter2 _tableFinder;
        /// <summary>
        /// One lock shared by every routing method, guarding TableHudManagers,
        /// processedGameNumbers, lastPPIndex and the Pacific flag; the position handlers do not
        /// take it.
        /// </summary>
        private readonly object @lock = new object();
        private readonly IRegHelper _regHelper = Workflow.Get<IRegHelper>();
        private TableStatsRegistry tablesRememberer = Workflow.Get<TableStatsRegistry>();

        /// <summary>
        /// Flag for avoid duplicated messages from Pacific
        /// </summary>
        private bool PAC_player_joined_msg_found;

        /// <summary>
        /// Index of the last accepted PartyPoker hand, starting at 0; it never decreases because
        /// smaller indexes are rejected before it is updated.
        /// </summary>
        private int lastPPIndex;

        /// <summary>
        /// Game numbers already seen by any source, shared across all tables; nothing removes them,
        /// so a game number seen first on one path is not announced or auto-imported again through
        /// another.
        /// </summary>
        private readonly HashSet<long> processedGameNumbers = new HashSet<long>();


        /// <summary>
        /// Subscribes to window closing, auto-imported hands and the five HUD element move events;
        /// the AutoHudMoved payload is a pair that is unpacked into OnAutoHudMoved's two arguments.
        /// </summary>
        public HudManager(IConverter2 tableFinder)
        {
            _tableFinder = tableFinder;
            Workflow.Get<HudBaseController>().WindowClosed += OnTableClosed;
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(HandleHandAutoImported);
            Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>().Subscribe(OnStatPageItemMovedInHud);
            Workflow.EventAggregator.GetEvent<HudMenuMoved>().Subscribe(OnMenuMoved);
            Workflow.EventAggregator.GetEvent<AutoHudMoved>().Subscribe(x => OnAutoHudMoved(x.Item1, x.Item2));
            Workflow.EventAggregator.GetEvent<ShowdownBoardViewMoved>().Subscribe(OnShowdownBoardViewMoved);
            Workflow.EventAggregator.GetEvent<ShowdownSeatViewMoved>().Subscribe(OnStatShowdownSeatViewMoved);
        }

        public void OnDynamicMessagesReceived(DynamicMessagesSequence msg)
        {
            LogSessions.Hud.EnterMethod($"HM.OnDynMsgRec #{msg?.IndexOverall}");

            // The argument checks throw inside this try, so a null sequence or zero handle is only
            // logged, not thrown to the caller; exceptions inside the started task are not caught
            // here.
            try
            {
                if (msg == null)
                {
                    throw new ArgumentNullException(nameof(msg));
                }

                if (msg.TableHwnd == IntPtr.Zero)
                {
                    throw new ArgumentException("msg.TableHwnd can't be zero");
                }

                lock (@lock)
                {
                    LogSessions.Hud.LogMessage($"Entered lock HM.OnDynMsgRec #{msg.IndexOverall}");
                    TableHudManager hudManager = GetTableHudManager(msg.TableHwnd, msg.Room);
                    // Any Pacific sequence sets the flag, and nothing in this class clears it, so
                    // from then on HandleHandAutoImported skips all Pacific hands.
                    if (msg.SideSoftware.IsPacific())
                    {
                        PAC_player_joined_msg_found = true;
                    }

                    // Only the first sequence of a game publishes TableGameStartedEvent; a second
                    // sequence with the same game number skips straight to processing.
                    if (!processedGameNumbers.Contains(msg.GameNumber))
                    {
                        processedGameNumbers.Add(msg.GameNumber);
                        Workflow.EventAggregator.GetEvent<TableGameStartedEvent>()
                            .Publish(new TableGameStartedArgs(
                                msg.GameNumber,
                                msg.Room,
                                msg.TableHwnd,
                                msg.SideSoftware));
                    }

                    hudManager.Log.LogMessage($"Starting task in  HM.OnDynMsgRec #{msg.IndexOverall}");
                    // The task is scheduled under the lock but runs independently of it, so
                    // sequences for one table are not guaranteed to be processed in arrival order;
                    // DynamicMessagesSequenceProcessed is published from the task only after
                    // ProcessDynamicMessages returns normally.
                    System.Threading.Tasks.Task.Factory.StartNew(
                        () =>
                        {
                            hudManager.Log.EnterThread(msg.SideSoftware.ToAbbr() + ": " + msg.IndexString);
                            hudManager.ProcessDynamicMessages(msg);
                            Workflow.EventAggregator.GetEvent<DynamicMessagesSequenceProcessed>().Publish(msg);
                            hudManager.Log.LeaveThread(msg.SideSoftware.ToAbbr() + ": " + msg.IndexString);
                        });
                }
            }
            catch (Exception ex)
            {
                LogSessions.Hud.LogException(
                    $"in HudManager.OnDynamicMessagesReceived, {msg}\n\n{msg?.FirstMessage?.OriginalMessage}"
                    , ex);
            }

            LogSessions.Hud.LeaveMethod($"HM.OnDynMsgRec #{msg?.IndexOverall}");
        }

        public void OnPartyPokerDynamicHandReceived(HandRecord hand, int msgIndex)
        {
            LogSessions.Hud.EnterMethod($"OnPPDynHandRec #{msgIndex}");
            try
            {
                lock (@lock)
                {
                    LogSessions.Hud.LogMessage($"Entered lock in OnPPDynHandRec  #{msgIndex}");
                    // Drops hands that arrive out of order: with lastPPIndex at 12, index 11
                    // returns here while another 12 or a 13 is processed.
                    if (msgIndex < lastPPIndex)
                    {
                        LogSessions.Hud.LeaveMethod("OnPPDynHandRec");
                        return;
                    }

                    TableHudManager hudManager = GetTableHudManager(hand.TableHwnd, hand.GetRoom());
                    if (!processedGameNumbers.Contains(hand.GameNumber))
                    {
                        Workflow.EventAggregator.GetEvent<TableGameStartedEvent>().Publish(
                            new TableGameStartedArgs(hand.GameNumber, hand.GetRoom(), hand.TableHwnd,
                                SideSoftware.PartyCaption));
                        processedGameNumbers.Add(hand.GameNumber);
                    }

                    hudManager.Log.LogMessage($"Starting task in OnPPDynHandRec msg#{hand.DynamicMessage?.IndexOverall}");
                    System.Threading.Tasks.Task.Factory.StartNew(
                        () => { hudManager.ProcessLiveHand(hand, false); });

                    // Updated only after the task is scheduled, so an exception earlier in this
                    // block leaves the previous index in place.
                    lastPPIndex = msgIndex;
                }
            }
            finally
            {
                LogSessions.Hud.LeaveMethod("OnPPDynHandRec");
            }
        }


        public void OnLiveHandReceived(HandRecord hand, bool seatsUpdated = false)
        {
            // Both checks run before logging and outside the try, so these exceptions go straight
            // to the caller.
            if (hand == null)
            {
                throw new ArgumentNullException(nameof(hand));
            }

            if (hand.TableHwnd == IntPtr.Zero)
            {
                throw new InvalidOperationException("TableHwnd should be known until HUD initiation.");
            }

            LogSessions.Hud.EnterMethod("OnLiveHandReceived");
            try
            {
                lock (@lock)
                {
                    LogSessions.Hud.LogMessage("Entered lock in OnLiveHandReceived");
                    TableHudManager hudManager = GetTableHudManager(hand.TableHwnd, hand.GetRoom());
                    if (!processedGameNumbers.Contains(hand.GameNumber))
                    {
                        // Announced with SideSoftware.PartyCaption whatever the hand's room.
                        Workflow.EventAggregator.GetEvent<TableGameStartedEvent>()
                            .Publish(new TableGameStartedArgs(hand.GameNumber, hand.GetRoom(), hand.TableHwnd,
                                SideSoftware.PartyCaption));
                        processedGameNumbers.Add(hand.GameNumber);
                    }

                    System.Threading.Tasks.Task.Run(() => { hudManager.ProcessLiveHand(hand, seatsUpdated); });
                }
            }
            finally
            {
                LogSessions.Hud.LeaveMethod("OnLiveHandReceived");
            }
        }


        /// <summary>
        /// It's a Hand from autoimported
        /// </summary>
        public void HandleHandAutoImported(HandRecord hand)
        {
            // While the auto-import worker is not running, auto-imported hands are ignored before
            // any logging or locking.
            if (!AutoImportWorker.IsStarted)
            {
                return;
            }

            LogSessions.Hud.EnterMethod("HM.OnHandAI");
            try
            {
                lock (@lock)
                {
                    LogSessions.Hud.LogMessage($"Enter lock in HM.OnHandAI #{hand.GameNumber}");
                    // A hand is taken up only when all of these hold: its game number is new; the
                    // hero's cards are known, or it is a PokerMaster hand from
                    // PokerMasterHMConverter; its platform is not mobile; and it is not Pacific
                    // once a Pacific dynamic sequence has been seen.
                    if (!processedGameNumbers.Contains(hand.GameNumber)
                        && (hand.HasMyKnownCards
                            || (hand.GetRoom() == Rooms.PokerMaster && hand.Origin.Converter == HhConverters.PokerMasterHMConverter))
                        && !hand.GetPlatformInfo().Platform.IsMobile
                        && !(hand.GetRoom() == Rooms.Pacific && PAC_player_joined_msg_found))
                    {
                        IntPtr hwnd;
                        // PokerMaster hands from that converter find their window through
                        // WindowLookupHelper by TotalRoomId, or by TableName when TotalRoomId is
                        // null; other hands keep a known handle or ask _tableFinder.
                        if (
                            (hand.GetRoom() == Rooms.PokerMaster
                             && hand.Origin.Converter == HhConverters.PokerMasterHMConverter)
                        )
                        {
                            if (hand.TotalRoomId != null)
                                hwnd = WindowLookupHelper.FindWindowMatching(h => h.Contains(hand.TotalRoomId));
                            else
                                hwnd = WindowLookupHelper.FindWindowMatching(h => h.Contains(hand.TableName));
                        }
                        else
                        { 
                            hwnd = hand.TableHwnd == IntPtr.Zero
                                       ? _tableFinder.Convert(hand)
                                       : hand.TableHwnd;
                        }

                        // A zero handle means no window was found: no table manager is created and
                        // an error naming the table is logged.
                        if (hwnd != IntPtr.Zero)
                        {
                            hand.TableHwnd = hwnd;
                            TableHudManager hudManager = GetTableHudManager(hwnd, hand.GetRoom());
                            hudManager.Log.LogMessage($"Starting task in OnHandAI hand#{hand.GameNumber}");
                            System.Threading.Tasks.Task.Factory.StartNew(() => hudManager.ProcessAutoImportedHand(hand));
                        }
                        else
                        {
                            LogSessions.Hud.LogErrorUnqiue(
                                $"Can't find descriptor for table \"{hand.TableName}\"");
                        }

                        // Recorded even when no window was found, so a repeat of this game goes to
                        // the branch below instead of retrying the lookup.
                        processedGameNumbers.Add(hand.GameNumber);
                    }
                    else if (!hand.GetPlatformInfo().Platform.IsMobile)
                    {
                        // For desktop hands not taken up above, the only action is showing
                        // opponents' revealed pocket cards, and only when the hero's cards are
                        // also known.
                        if (hand.Players.Any(p => !p.IsHero && p.HasPocketCards) && hand.HasMyKnownCards)
                        {
                            LogSessions.Hud.LogMessage(
                                $"Showing known pocket cards in HUD for processed hand #{hand.GameNumber} on table {hand.TableName}");
                            IntPtr hwnd = hand.TableHwnd == IntPtr.Zero ? _tableFinder.Convert(hand) : hand.TableHwnd;
                            if (hwnd != IntPtr.Zero)
                            {
                                hand.TableHwnd = hwnd;
                                // Only an existing table manager is used here; GetTableHudManager
                                // is not called, so no new HUD is created for this table.
                                TableHudManager hudManager = TableHudManagers.GetValue(hwnd);
                                if (hudManager != null)
                                {
                                    HandDescriptor descriptor = HandDescriptor.FromHand(hand);
                                    if (descriptor != null)
                                    {
                                        // The descriptor is shown through
                                        // DispatcherHelper.InvokeIfNotSTA at Normal priority; a
                                        // null descriptor from FromHand shows nothing.
                                        DispatcherHelper.InvokeIfNotSTA(
                                            () => { hudManager.ShowHandDescriptor(descriptor); },
                                            DispatcherPriority.Normal);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogSessions.Hud.LogExceptionUnique("in HudManager.OnHandAutoImported", ex);
            }

            LogSessions.Hud.LeaveMethod("HM.OnHandAI");
        }


        private TableHudManager GetTableHudManager(IntPtr h, Rooms k)
        {
            lock (@lock)
            {
                if (!TableHudManagers.TryGetValue(h, out TableHudManager hudManager))
                {
                    TableHudManagers.Add(h, hudManager = new TableHudManager(h, k));
                }

                return hudManager;
            }
        }


        /// <summary>
        /// True as soon as a manager exists for the handle, which ShowHudMessage or
        /// ShowTableResolutionControlHud also create, not only after a hand was processed.
        /// </summary>
        public bool HudHasBeenShown(IntPtr tableHwnd)
        {
            lock (@lock)
            {
                return TableHudManagers.ContainsKey(tableHwnd);
            }
        }


        public void OnTableClosed(IntPtr tableHwnd)
        {
            LogSessions.Hud.EnterMethod("HudManager.OnTableClosed");
            try
            {
                lock (@lock)
                {
                    if (TableHudManagers.GetValue(tableHwnd) is { } hudManager)
                    {
                        // Dispose runs on a background task, so the entry is removed before
                        // disposal finishes; a later hand for the same handle gets a new manager.
                        System.Threading.Tasks.Task.Run(() => { hudManager.Dispose(); });
                        TableHudManagers.Remove(tableHwnd);
                    }
                    // Table stats and hotkey monitoring are cleared for the handle even when no
                    // HUD manager existed for it.
                    tablesRememberer.RemoveTable(tableHwnd);
                    Workflow.Get<TableHudHotKeyMonitor>().RemoveTableFromMonitoring(tableHwnd);
                }
            }
            catch (Exception ex)
            {
                LogSessions.Hud.LogException("in HudManager.OnTableClosed", ex);
            }

            LogSessions.Hud.LeaveMethod("HudManager.OnTableClosed");
        }


        public void ShowTableResolutionControlHud(IntPtr tableHwnd, Rooms room)
        {
            LogSessions.Hud.EnterMethod("HudManager.ShowTableResolutionControlHud");
            lock (@lock)
            {
                TableHudManager hudManager = GetTableHudManager(tableHwnd, room);
                // Calling this creates a table manager for the handle if none existed, and unlike
                // the routing methods it has no try block, so exceptions reach the caller.
                hudManager?.ShowTableResolutionControlHud(tableHwnd);
            }

            LogSessions.Hud.LeaveMethod("HudManager.ShowTableResolutionControlHud");
        }


        public void ShowHudMessage(string message, IntPtr tableHwnd, Rooms room)
        {
            LogSessions.Hud.EnterMethod("HudManager.ShowHudMessage");
            lock (@lock)
            {
                TableHudManager hudManager = GetTableHudManager(tableHwnd, room);
                hudManager?.ShowHudMessage(message, tableHwnd);
            }

            LogSessions.Hud.LeaveMethod("HudManager.ShowHudMessage");
        }


        /// <summary>
        /// Each move handler passes the element's position parameters and the reported change to
        /// HandleElementMoved with null as the third argument, then saves ConfigHudPositions at
        /// once, so every move event writes the configuration.
        /// </summary>
        private void OnStatPageItemMovedInHud(StatPageItemMovedMessage args)
        {
            ConfigHudPositions.Instance.HandleElementMoved(args.Sender.HudElementPositionParams, args.Delta,
                null);
            ConfigHudPositions.Instance.Save();
        }


        /// <summary>
        /// Passes args.Position where the stat and showdown handlers pass a delta.
        /// </summary>
        private void OnMenuMoved(HudMenuMovedPayload args)
        {
            ConfigHudPositions.Instance.HandleElementMoved(args.Presenter.PositionParams, args.Position,
                null);
            ConfigHudPositions.Instance.Save();
        }


        private void OnAutoHudMoved(AutoHudViewLogical autoHudViewLogical, RelativePoint coordinates)
        {
            ConfigHudPositions.Instance.HandleElementMoved(autoHudViewLogical.HudElementPositionParams, coordinates.Value,
                null);
            ConfigHudPositions.Instance.Save();
        }


        private void OnStatShowdownSeatViewMoved(ShowdownSeatMovedMessage args)
        {
            ConfigHudPositions.Instance.HandleElementMoved(args.SenderLogical.positionParams, args.delta, null);
            ConfigHudPositions.Instance.Save();
        }


        private void OnShowdownBoardViewMoved(ShowdownBoardMovedMessage args)
        {
            ConfigHudPositions.Instance.HandleElementMoved(args.SenderLogical.PositionParams, args.delta,
                null);
            ConfigHudPositions.Instance.Save();
        }
    }
}
