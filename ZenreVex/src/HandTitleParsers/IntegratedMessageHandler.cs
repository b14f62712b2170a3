using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ActionFiltering;
using App.Hud.Display;
using Common;
using Common.Services;
using HandModels;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.Integration;
using ZenreVex.Integration.Services;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Properties;
using JalriVo.LiveActions;
using Screening;

namespace HandTitleParsers
{
    /// <summary>
    /// Routes integrated messages: live hand messages build a per-game session for the overlay,
    /// hand histories are imported and archived, table commands close tables or show warnings.
    /// </summary>
    public class IntegratedMessageHandler : ControllerBase
    {
        private readonly HudManager hudManager = Workflow.Get<HudManager>();

        /// <summary>
        /// Keyed by game number; a session is created only from a HandStart message.
        /// </summary>
        private readonly Dictionary<long /*Game number*/, LiveHandSession> liveHands =
            new Dictionary<long, LiveHandSession>();

        private readonly object liveHandsLocker = new object();
        private readonly Dictionary<long /*Game number*/, IntPtr/*Window handle integer value*/> tablesHwnds = new Dictionary<long, IntPtr>();
        private readonly IRegHelper reg = Workflow.Get<IRegHelper>();
        private readonly LiveHandAutoImporter liveHandAutoImporter = new LiveHandAutoImporter();
        private readonly ILiveHandsSaver liveHandsSaver = new LiveHandsFileSaver(ConfigAutoImport.I.ArchiveDirectory);
        private ImportFilter packetsHandler = new ImportFilter();
        private readonly object handHistoryMsgLock = new object();
        private HandsScreeningController screeningController = new HandsScreeningController();
        private readonly CalsaLiaApiActivityMonitor apiActivityMonitor = Workflow.Get<CalsaLiaApiActivityMonitor>();
        private readonly ImportStateProvider importStateProvider = Workflow.Get<ImportStateProvider>();
        private readonly AutoImportHelper autoImportHelper = new AutoImportHelper();
        private readonly App.Choices.HudHandler pokerMasterHudHandler = new App.Choices.HudHandler();
        private readonly Dictionary<string, IntegratedProcessReader> moduleReaders = new Dictionary<string, IntegratedProcessReader>();

        /// <summary>
        /// The integrated modules run while their room client or an Android emulator runs: room
        /// modules send JSON messages (HandleMessage), the emulator module sends raw PokerMaster
        /// packets and screenshots (HandleRawMessage). Their readers hand everything to this handler.
        /// </summary>
        public IntegratedMessageHandler()
        {
            try
            {
                var emulatorWatcher = new EmulatorProcessWatcher(new ProcessWatcher());
                string emulatorModule = IntegrationProcessRegistry.PrimaryEmulatorEntry.ProcessName;
                emulatorWatcher.AddStartedListener(_ => StartModuleReader(emulatorModule, true));
                emulatorWatcher.AddTerminatedListener(_ => StopModuleReader(emulatorModule));
                if (emulatorWatcher.FindRunningEmulators().Count > 0)
                    StartModuleReader(emulatorModule, true);
                emulatorWatcher.StartWatching();

                var rooms = IntegrationProcessRegistry.IntegrationRooms.Where(r => r.IsRoomProcessMonitored).ToList();
                var roomMonitor = new ProcessRoomMonitor(rooms.Select(r => r.Room).ToList(), new ProcessWatcher());
                roomMonitor.MonitoredProcessStarted += m => rooms.Where(r => r.Room == m.Room).ToList().ForEach(r => StartModuleReader(r.IntegratedProcessName, false));
                roomMonitor.MonitoredProcessTerminated += m => rooms.Where(r => r.Room == m.Room).ToList().ForEach(r => StopModuleReader(r.IntegratedProcessName));
                rooms.Where(r => roomMonitor.TryGetProcess(r.Room, out _)).ToList().ForEach(r => StartModuleReader(r.IntegratedProcessName, false));
                roomMonitor.StartWatching();
                new RoomClientVersionLogger(roomMonitor.MonitoredRooms, roomMonitor);
            }
            catch (Exception e)
            {
                LogSessions.Live.LogException("Failed to start watching rooms and emulators", e);
            }
        }

        private void StartModuleReader(string processName, bool readRawBuffers)
        {
            lock (moduleReaders)
            {
                if (moduleReaders.ContainsKey(processName))
                    return;
                var reader = new IntegratedProcessReader(processName, false, this, LogSessions.Live, readRawBuffers);
                moduleReaders.Add(processName, reader);
                reader.Start();
            }
        }

        private void StopModuleReader(string processName)
        {
            lock (moduleReaders)
            {
                if (moduleReaders.TryGetValue(processName, out var reader))
                {
                    moduleReaders.Remove(processName);
                    reader.Stop();
                    reader.Dispose();
                }
            }
        }

        public override void HandleMessage(IntegratedMessage msg)
        {
            // The id pairs the enter and leave log lines of one call.
            int uniqueId = IdHelper.GenerateUniqueId();
            LogSessions.Live.EnterMethod($"OnIntegratedMessage {msg.Type} {uniqueId}");

            try
            {
                var dMsg = msg.ExtractMsg();
                RouteMessage(dMsg, msg.Source);
            }
            catch (Exception e)
            {
                LogSessions.Live.LogException("Failed to handle integrated message", e);
            }
            finally
            {
                LogSessions.Live.LeaveMethod($"OnIntegratedMessage {msg.Type} {uniqueId}");
            }
        }

        bool calsaLiaApiDetectedTeleEventSend;

        public void RouteMessage(object dMsg, IntegratedMessageSources msgSource)
        {
            try
            {
                if (dMsg is IIntegratedHandMsg msg)
                {
                    // Non-API sources are ignored while CalsaLiaApi is active for this hand's
                    // table, so the same hand is not processed twice.
                    if (msgSource != IntegratedMessageSources.CalsaLiaApi && apiActivityMonitor.IsApiActive(msg))
                    {
                        LogSessions.Live.LogMessage("Integrated message skipped because CalsaLiaApi is active");
                        return;
                    }

                    if (msg is IntegratedHandHistoryMessage hh)
                    {
                        LogSessions.Live.LogString($"Integrated Hh #{hh.GameNumber}", hh.ExtractHh());
                        // Runs on the thread pool so this method returns without waiting;
                        // OnIntegratedHandHistory serializes these runs with handHistoryMsgLock.
                        Task.Run(() => OnIntegratedHandHistory(hh));
                    }
                    else
                    {
                        IntPtr tableHwnd = GetTableHwndFromGameNumber(msg);

                        if (msg is IntegratedHandStartMsg handStartMsg)
                        {
                            // A repeated HandStart for a known game number returns here, before
                            // the activity monitor update below, so no second session or table is
                            // created for it.
                            if (liveHands.ContainsKey(handStartMsg.GameNumber))
                            {
                                return; //prevent multiple same hand tables opening
                            }

                            if (msgSource == IntegratedMessageSources.CalsaLiaApi)
                            {
                                // NOTE. Temporary solution to inform CalsaLiaApi handlers that a new hand has been started.
                                // This functionality is necessary to support receiving the first hand via RefreshCommand
                                // (for example, in standard mode when restarting the application)
                                Workflow.EventAggregator.GetEvent<H2nApiHandStartMessageReceived>()?.Publish(
                                    new CalsaLiaApiMessageReceivedEventArgs { Message = handStartMsg }
                                );
                            }

                            // Later messages for this game number carry no window handle and are
                            // resolved through this map, so it must be filled before any other
                            // message of the hand is routed.
                            tablesHwnds.AddOrSet(msg.GameNumber, tableHwnd);
                            LogSessions.GetTableSession(tableHwnd).LogString($"HandStart #{msg.GameNumber}", msg.ToJson());

                            // Sends the detection event once per handler instance, on the first
                            // CalsaLiaApi HandStart.
                            if (msgSource == IntegratedMessageSources.CalsaLiaApi && !calsaLiaApiDetectedTeleEventSend)
                            {
                                LogSessions.Live.LogMessage("CalsaLia API usage detected.");
                                Telemetry.Main.TrackEvent(TeleEvents.CalsaLiaApiDetected, new Dictionary<string, string> { { "Room", handStartMsg.Room.ToString() } }, null);
                                calsaLiaApiDetectedTeleEventSend = true;
                            }
                        }
                        else
                        {
                            LogSessions.GetTableSession(tableHwnd).LogMessage(msg.ToString());
                        }

                        // GetReceivedLiveHand throws InvalidDataException when a non-start message
                        // arrives for a game number with no HandStart yet; the catch below logs it
                        // and the message is dropped. OnReceived may return null, and then the
                        // overlay is not updated.
                        HandRecord liveHand = GetReceivedLiveHand(msg).OnReceived(msg);

                        if (liveHand != null)
                        {
                            liveHand.SourceInfo.IsIntegratratedDynamicHand = true;
                            if (msgSource == IntegratedMessageSources.CalsaLiaApi)
                            {
                                liveHand.SourceInfo.IsReceivedByCalsaLiaApi = true;
                            }

                            IntegratedMessagesHubState.IsActive = true;
                            hudManager.OnLiveHandReceived(liveHand, false);
                        }
                    }

                    // Every routed hand message from CalsaLiaApi, hand histories included,
                    // refreshes the activity that IsApiActive checks for other sources.
                    if (msgSource == IntegratedMessageSources.CalsaLiaApi)
                    {
                        apiActivityMonitor.HandleApiMessageReceived(msg);
                    }
                }
                else if (dMsg is TableCommandIntegratedMessage tableCmdMsg)
                {
                    // Table commands are checked by window handle and room because they carry no
                    // game number.
                    if (HandleApiActivity(msgSource, tableCmdMsg.WindowHandle, tableCmdMsg.Room))
                    {
                        return;
                    }

                    if (tableCmdMsg.Command == IntegratedTableCommands.TableClosed)
                    {
                        hudManager.OnTableClosed(new IntPtr(tableCmdMsg.WindowHandle));
                    }
                    else if (tableCmdMsg.Command == IntegratedTableCommands.TableNeedReopen)
                    {
                       hudManager.ShowHudMessage(
                            MainWindow.TableNeedReopen, tableCmdMsg.WindowHandle.ToIntPtr(), tableCmdMsg.Room);
                    }
                    else if (tableCmdMsg.Command == IntegratedTableCommands.EmulatorNeedRestart)
                    {
                        hudManager.ShowHudMessage(
                            MainWindow.EmulatorNeedRestart, tableCmdMsg.WindowHandle.ToIntPtr(), tableCmdMsg.Room);
                    }
                    
                }

                else if (dMsg is PokerMasterSSLPacketIntegratedMessage pmSslPacketMsg)
                {
                    if (HandleApiActivity(msgSource, pmSslPacketMsg.WindowHandle, Rooms.PokerMaster))
                    {
                        return;
                    }

                    HandlePokerMasterSSLPacket(pmSslPacketMsg);
                }
                else if (dMsg is PokerMasterBodyPacketIntegratedMessage pmBodyPacketMsg)
                {
                    if (HandleApiActivity(msgSource, pmBodyPacketMsg.WindowHandle, Rooms.PokerMaster))
                    {
                        return;
                    }

                    HandlePokerMasterBodyPacket(pmBodyPacketMsg);
                }
            }
            catch (Exception e)
            {
                LogSessions.Live.LogException("Failed to handle integrated message", e);
            }
            finally
            {
                LogSessions.Live.LeaveMethod("OnIntegratedMessage");
            }
        }

        /// <summary>
        /// True means the message must be dropped: it did not come from CalsaLiaApi and the API is
        /// active for that window and room.
        /// </summary>
        private bool HandleApiActivity(IntegratedMessageSources msgSource, int windowHandle, Rooms room)
        {
            if (msgSource != IntegratedMessageSources.CalsaLiaApi &&
                apiActivityMonitor.IsApiActive(windowHandle, room))
            {
                LogSessions.Live.LogMessage("Integrated message skipped because CalsaLiaApi is active");
                return true;
            }

            return false;
        }

        public override void HandleRawMessage(byte[] buffer, int length, IntegratedMessageSources source)
        {
            screeningController.HandleRawMessage(buffer, length, source);
        }

        private void HandlePokerMasterSSLPacket(PokerMasterSSLPacketIntegratedMessage msg)
        {
            throw new NotImplementedException("HandlePokerMasterSSLPacket");
        }

        private void HandlePokerMasterBodyPacket(PokerMasterBodyPacketIntegratedMessage msg)
        {
            pokerMasterHudHandler.HandleScPacket((ErrorCode)msg.Cmd, Convert.FromBase64String(msg.Base64Data), new IntPtr(msg.WindowHandle));
        }

        #region Private methods
        /// <summary>
        /// Only HandStart carries the table handle; other messages look it up by game number in
        /// tablesHwnds.
        /// </summary>
        private IntPtr GetTableHwndFromGameNumber(IIntegratedHandMsg msg)
        {
            if (msg is IntegratedHandStartMsg)
            {
                return new IntPtr(((IntegratedHandStartMsg)msg).TableHwnd);
            }
            else
            {
                return tablesHwnds.GetValue(msg.GameNumber);
            }
        }

        private void OnIntegratedHandHistory(IntegratedHandHistoryMessage handhistory)
        {
            lock (handHistoryMsgLock)
            {
                try
                {
                    // Winamax histories are decoded from OriginalHandHistory and other rooms from
                    // HandHistory; both are Base64 of UTF-8 text. Bad Base64 throws and is logged
                    // by the catch below.
                    var receivedHhText = Encoding.UTF8.GetString(Convert.FromBase64String(
                        handhistory.Room == Rooms.Winamax ? handhistory.OriginalHandHistory : handhistory.HandHistory));

                    if (handhistory.Room == Rooms.Pacific)
                    {
                        receivedHhText = UnnecessaryStrokesHelper.RemoveFirstIfUnnecessary(receivedHhText);
                    }
                    else if (handhistory.Room == Rooms.RedDragon)
                    {
                        receivedHhText = RedDragonBackwardCompability.ConvertHandHistoryCurrency(receivedHhText);
                    }

                    // A history that does not parse yields null and is skipped without logging.
                    var h = HandRecord.Parse(receivedHhText, null, null, null, false);

                    if (h != null)
                    {
                        // A hand already seen through packets is neither imported nor saved a
                        // second time.
                        if (!packetsHandler.ReceivedNewHand(h))
                        {
                            // This hand is already received via packets, no reason to continue
                            return;
                        }

                        //NOTE: liveHandsSaver.**, importStateProvider.** and autoImportHelper.ImportNewHands are in handHistoryMsgLock
                        //because we want to make sure they are executed in sequence, or it may cause trouble by calling from different Task instances.
                        if (!importStateProvider.IsManualImportRunning)
                        {
                            var importedHands = autoImportHelper.ImportNewHands(HandLightParseResult.FromLiveHand(h, new StringBuilder(receivedHhText)).ToIEnumerableWithSingleItem());

                            if (importedHands > 0) //> 0: prevent save hands which aren't imported
                            {
                                liveHandsSaver.SaveLiveHh(receivedHhText, h.DatePlayed, h.TableName, handhistory.Room.ToString(), ConfigRooms.Instance.GetLiveHandsSavingDirectory(h.GetRoom()));
                                // Only runs after a successful import, so the filter only records
                                // hands that are in the database.
                                packetsHandler.AddParsedHand(h);
                            }
                        }
                        else
                        {
                            //Manual import is going to import this hand from files, so it is only saved when not saved yet.
                            if (!liveHandsSaver.IsSaved(h.GameNumber, h.DatePlayed, h.TableName, handhistory.Room.ToString(), ConfigRooms.Instance.GetLiveHandsSavingDirectory(h.GetRoom())))
                                liveHandsSaver.SaveLiveHh(receivedHhText, h.DatePlayed, h.TableName, handhistory.Room.ToString(), ConfigRooms.Instance.GetLiveHandsSavingDirectory(h.GetRoom()));
                        }
                    }
                }
                catch (Exception e)
                {
                    LogSessions.Main.LogException("Failed to handle received integrated hh", e);
                }
            }
        }

        /// <summary>
        /// Creates the session on HandStart under liveHandsLocker, so one game number never gets
        /// two sessions.
        /// </summary>
        private LiveHandSession GetReceivedLiveHand(IIntegratedHandMsg msg)
        {
            lock (liveHandsLocker)
            {
                LiveHandSession receivedHand;

                if (!liveHands.TryGetValue(msg.GameNumber, out receivedHand))
                {
                    var startMsg = msg as IntegratedHandStartMsg;

                    if (startMsg == null)
                    {
                        throw new InvalidDataException($"Received {msg.GetType()} message before HandStart message");
                    }
                    liveHands.Add(msg.GameNumber, receivedHand = new LiveHandSession(startMsg, reg));
                }

                return receivedHand;
            }
        }

        /// <summary>
        /// The error name is upper-cased in the log line, e.g. a value named Timeout logs "TIMEOUT
        /// in Integrated Module".
        /// </summary>
        public override void OnProcessError(IntegratedProcessErrors error)
        {
            LogSessions.Live.LogError(error.ToString().ToUpper() + " in Integrated Module");
        }
        #endregion
    }
}
