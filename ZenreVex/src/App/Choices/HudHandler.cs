/*
 * Receives decoded server packets for a table and routes them by packet type. Room state changes
 * go through a HandFrameCache, and each resulting update is sent to the HUD manager as a live
 * hand. Updates flagged as HUD changes are also verified, removed from the cache and written out
 * on a background task. The first update also records, once, that this room was used. Exceptions
 * from packet handling are logged to the table's log session instead of being thrown to the
 * caller.
 */
using System;
using System.Threading.Tasks;
using ActionFiltering;
using Common;
using Common.CompositeEvents;
using ZenreVex.Asia.Config;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;
using HandHistoryExport;
using HandModels;

namespace App.Choices;

public class HudHandler
{
    /// <summary>
    /// The writer saves to the configured live hands directory. The subscription keeps the writer's
    /// folder in step whenever the ConfigRooms singleton changes.
    /// </summary>
    public HudHandler()
    {
        var liveHandsSaver = new LiveHandsFileSaver(ConfigRooms.Instance.GetLiveHandsSavingDirectory(Rooms.PokerMaster));
        _handWriter = new HandWriter(_handHistoryFormatter, liveHandsSaver, new LiveHandAutoImporter(), LogSessions.PokerMaster);

        Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigRooms>>().Subscribe(config =>
        {
            liveHandsSaver.RootFolder = config.GetLiveHandsSavingDirectory(Rooms.PokerMaster);
        });
    }

    public void HandleScPacket(ErrorCode type, byte[] data, IntPtr tableHwnd)
    {
        var session = LogSessions.GetTableSession(tableHwnd);

        try
        {
            // Three codes are ignored, 61 and 1040 close the table in the HUD, and 38 carries a
            // room state change. Any other code does nothing.
            switch (type)
            {
                case ErrorCode.Code1011:
                case ErrorCode.Code1026:
                case ErrorCode.Code10174:
                    return;
                case ErrorCode.Code61:
                case ErrorCode.Code1040:
                {
                    _hudManager.OnTableClosed(tableHwnd);
                    break;
                }
                case ErrorCode.Code38:
                {
                    // A null deserialization result throws, and the catch below logs it.
                    var stateChange = ProtoHelper.Deserialize<RoomStateChange>(data) ?? throw new InvalidOperationException("Failed to deserialize SCGameRoomStateChange packet");
                    OnRoomStateChanged(stateChange, tableHwnd);
                    break;
                }
            }
        }
        catch (Exception err)
        {
            session?.LogException("in HandleScPacketReceived", err);
        }
    }

    /// <summary>
    /// parse and publish hand
    /// </summary>
    /// <param name="stateChange"></param>
    /// <param name="hwnd"></param>
    public void OnRoomStateChanged(RoomStateChange stateChange, IntPtr hwnd)
    {
        var session = LogSessions.GetTableSession(hwnd);
        try
        {
            session?.LogString($"SCGameRoomStateChange hand #{stateChange.GameNumber} {stateChange.Room.Command}", JsonHelper.ToJson(stateChange));
            // Rank9 packets stop here and never reach the cache through this method, so on this
            // path only Rank8 marks a frame final.
            if (stateChange.IsEndOfHand()) return;

            if (stateChange.IsStartingHandData)
            {
                session?.LogMessage($"Starting Hand data received #{stateChange.GameNumber}");
            }

            // Enumerating runs the cache's work and keeps its lock held during this loop body.
            foreach (var update in _handFrameCache.EnumerateUpdates(stateChange, hwnd).NotNull())
            {
                // Runs its one-time work on the first update only.
                DoFinalSave();

                if (update.Hand != null)
                {
                    ProcessLiveHand(update.Hand);
                }

                if (update.IsHudChanged)
                {
                    // If Hand is null, OnHandCompleted throws ArgumentNullException, which the
                    // outer catch logs.
                    OnHandCompleted(update.Hand);
                }
            }
        }
        catch (Exception err)
        {
            session?.LogException("in OnScStateReceived", err);
        }
    }

    /// <summary>
    /// Errors from the HUD manager are logged and swallowed, so one bad hand does not stop the
    /// update loop.
    /// </summary>
    public void ProcessLiveHand(HandModels.HandRecord hand)
    {
        if (hand == null) throw new ArgumentNullException(nameof(hand));

        try
        {
            _hudManager.OnLiveHandReceived(hand, false);
        }
        catch (Exception err)
        {
            LogSessions.PokerMaster.LogException("Failed to process HUD based on PokerMaster packet", err);
        }
    }

    /// <summary>
    /// Only InvalidHandDataException is caught; it is logged along with the formatted hand history.
    /// RemoveGame runs in the try and again in finally, so the game is dropped either way. Any
    /// other exception propagates after finally and skips the write.
    /// </summary>
    public void OnHandCompleted(HandModels.HandRecord? hand)
    {
        if (hand == null) throw new ArgumentNullException(nameof(hand));

        try
        {
            VerifyHandHelper.VerifyFinalState(hand);
            _handFrameCache.RemoveGame(hand.GameNumber);
        }
        catch (InvalidHandDataException e)
        {
            var tableSession = LogSessions.GetTableSession(hand.TableHwnd);
            tableSession?.LogString($"HandHistory #{hand?.GameNumber}", _handHistoryFormatter?.FormatHandHistory(hand!));
            tableSession?.LogException("in PokerMasterHub.OnHandCompleted", e);
        }
        finally
        {
            _handFrameCache.RemoveGame(hand!.GameNumber);
        }

        // The write runs on the thread pool and is not awaited, so its exceptions are not observed
        // here.
        Task.Run(() =>
        {
            _handWriter.A(hand);
        });
    }

    /// <summary>
    /// The flag is set before the work, so a failure in it is not retried on later updates. The
    /// Wait blocks the calling thread, which still holds the cache lock.
    /// </summary>
    private void DoFinalSave()
    {
        if (!_isPokerMasterUsageSaved)
        {
            _isPokerMasterUsageSaved = true;
            LicenseProvider.B().Wait();

            // Save the fact that pm was launched
            ConfigAsia.Instance.IsRelevantToUser = true;
            ConfigAsia.Instance.Save();
            ZenreVex.Telemetry.SetContextProperty(ZenreVex.TeleProperties.UsesPokerMaster, true);
        }
    }

    private readonly HandWriter _handWriter;
    private readonly HudManager _hudManager = Workflow.Get<HudManager>();
    private readonly HandFrameCache _handFrameCache = new();
    private bool _isPokerMasterUsageSaved;
    /// <summary>
    /// The history formatter's prefix is the room abbreviation followed by an underscore.
    /// </summary>
    private readonly FilenamePrefixBase _handHistoryFormatter = new HandHistoryFormatter(RoomAttributeExtensions.GetAbbreviation(Rooms.PokerMaster) + "_");
}
