/*
 * Turns a stream of room state change packets into hand state updates, keeping separate state for
 * each pair of game number and hero uuid. Each packet is stored, then passed through a per-game
 * state converter that yields a hand frame, then through a per-game live frame converter that
 * fills a HandState, which is yielded as a FrameUpdate. A table-to-game map detects when a table
 * moves to a new game number, so the previous game's state can be yielded once more, marked
 * completed. All maps are guarded by one lock object. RemoveGame drops a finished game from the
 * three per-game maps.
 */
using System;
using System.Collections.Generic;
using ActionFiltering;
using Common;
using ZenreVex.Common;
using ZenreVex.PokerMaster;
using ZenreVex.PokerMaster.Helpers;
using HandModels;
using CalsaLiaTrafficBridge;

namespace App.Choices;

public class HandFrameCache
{
    /// <summary>
    /// This is an iterator, so nothing runs until the caller enumerates it. The lock stays held
    /// across each yield, so the caller's loop body runs while holding it. Each call yields zero,
    /// one or two updates.
    /// </summary>
    public IEnumerable<FrameUpdate> EnumerateUpdates(RoomStateChange stateChange, IntPtr tableHwnd)
    {
        lock (_syncObject)
        {
            // The hero uuid provider sees the packet before the lookup. If the provider is absent
            // or finds nothing, uuid 0 is used as the key.
            _getHeroUuid?.HandlescState(stateChange, tableHwnd);
            var heroUuid = _getHeroUuid?.FindFirstPossibleHeroUuid(stateChange, tableHwnd) ?? 0;

            // The packet is recorded even if no frame or update comes from it.
            _stateChangesByGameNumberAndHeroUuid.AddOrAddToList(GameKey.Create(stateChange, heroUuid), stateChange);

            var previousGameKey = _gameKeyByTableHand.GetValue(TableHandKey.Create(stateChange, heroUuid));
            // The same table and hero now carry a different game number, so the earlier game is
            // treated as finished.
            if (!previousGameKey.Equals(default(GameKey)) && previousGameKey.GameNumber != stateChange.GameNumber)
            {
                var previousConverter = _liveFrameConverterByGameKey.GetValue(previousGameKey);
                if (previousConverter != null)
                {
                    // Setting IsCompleted before building the update makes IsHudChanged true, so
                    // the caller handles it as a completed hand.
                    previousConverter.Result.IsCompleted = true;
                    yield return new FrameUpdate
                    {
                        Hand = HandModels.HandRecord.A(previousConverter.Result),
                        IsHudChanged = previousConverter.Result.IsCompleted,
                        HudState = previousConverter.Result,
                    };
                }
            }

            ((IDictionary<TableHandKey, GameKey>)_gameKeyByTableHand).AddOrSet(TableHandKey.Create(stateChange, heroUuid), GameKey.Create(stateChange, heroUuid));

            var handFrame = GetStateConverter(stateChange, tableHwnd).HandleStateChange(stateChange);
            if (handFrame == null) yield break;

            // Commands Rank8 and Rank9 mark the frame as the last one of the hand.
            if (stateChange.Room.Command == Priority.Rank8 || stateChange.Room.Command == Priority.Rank9)
            {
                handFrame.IsFinal = true;
            }

            var converter = GetFrameConverter(handFrame, heroUuid);
            var handState = converter?.Result;
            if (handState == null) yield break;

            handState.TableHandle = tableHwnd;
            PokerMasterHandFrameActionHelper.FillActionTypes(handFrame, handState);
            // Action types are filled into the frame before the converter applies it to the hand
            // state.
            converter!.ConvertFrame(handFrame);

            if (handFrame.IsFinal || handState.IsCompleted)
            {
                // The game's per-game state is removed, but this final update is still yielded
                // below.
                RemoveGame(handFrame.HandInfo.GetGameNumber());
            }

            yield return new FrameUpdate
            {
                Hand = HandModels.HandRecord.A(handState),
                IsHudChanged = handState.IsCompleted,
                HudState = handState,
            };
        }
    }

    /// <summary>
    /// Returns the state converter for this game and hero, creating it on first use. It is replaced
    /// with a fresh one when IsAnyPayerJoined reports true for the packet. A null uuid becomes 0
    /// here.
    /// </summary>
    private SCStateToHandFrameConverter GetStateConverter(RoomStateChange stateChange, IntPtr tableHwnd)
    {
        lock (_syncObject)
        {
            var tableKey = GameKey.Create(stateChange, _getHeroUuid!.FindFirstPossibleHeroUuid(stateChange, tableHwnd).GetValueOrDefault());

            if (!_scStateToHandFrameConverterByGameNumberAndHeroUuid.TryGetValue(tableKey, out var stateConverter))
            {
                _scStateToHandFrameConverterByGameNumberAndHeroUuid.Add(tableKey, stateConverter = new SCStateToHandFrameConverter(stateChange, tableHwnd));
            }
            else if (stateConverter.IsAnyPayerJoined(stateChange)) // reset state converter when game aborted and new packets received with equal game number
            {
                _scStateToHandFrameConverterByGameNumberAndHeroUuid[tableKey] = stateConverter = new SCStateToHandFrameConverter(stateChange, tableHwnd);
            }

            return stateConverter;
        }
    }

    /// <summary>
    /// Same pattern as GetStateConverter, but keyed by the frame's own game number. The converter
    /// is recreated when HasPlayerMatch reports true for the frame.
    /// </summary>
    private LiveFrameConverter GetFrameConverter(HandFrame handFrame, long heroUuid)
    {
        lock (_syncObject)
        {
            var key = new GameKey() { GameNumber = handFrame.HandInfo.GetGameNumber(), HeroUuid = heroUuid };

            if (!_liveFrameConverterByGameKey.TryGetValue(key, out var converter))
            {
                _liveFrameConverterByGameKey.Add(key, converter = LiveFrameConverter.Create(handFrame, LogSessions.PokerMaster));
            }
            else if (converter.HasPlayerMatch(handFrame))
            {
                _liveFrameConverterByGameKey[key] = converter = LiveFrameConverter.Create(handFrame, LogSessions.PokerMaster);
            }

            return converter;
        }
    }

    /// <summary>
    /// Returns the packets stored so far for this packet's game and the hero uuid found for it.
    /// </summary>
    public List<RoomStateChange> GetStoredStates(RoomStateChange stateChange, IntPtr tableHwnd)
    {
        lock (_syncObject)
        {
            var uuid = _getHeroUuid?.FindFirstPossibleHeroUuid(stateChange, tableHwnd);

            return _stateChangesByGameNumberAndHeroUuid.GetValue(GameKey.Create(stateChange, uuid.GetValueOrDefault()));
        }
    }

    /// <summary>
    /// Removes the game for every hero uuid. The table-to-game map is not touched, so a later game
    /// number on that table still triggers the previous-game check.
    /// </summary>
    public void RemoveGame(long gameNumber)
    {
        lock (_syncObject)
        {
            _stateChangesByGameNumberAndHeroUuid.RemoveAll(x => x.Key.GameNumber == gameNumber);
            _scStateToHandFrameConverterByGameNumberAndHeroUuid.RemoveAll(x => x.Key.GameNumber == gameNumber);
            _liveFrameConverterByGameKey.RemoveAll(x => x.Key.GameNumber == gameNumber);
        }
    }

    public void ClearAll()
    {
        lock (_syncObject)
        {
            _stateChangesByGameNumberAndHeroUuid.Clear();
            _scStateToHandFrameConverterByGameNumberAndHeroUuid.Clear();
            _liveFrameConverterByGameKey.Clear();
        }
    }

    /// <summary>
    /// The default struct equality compares both fields, so one game seen under two hero uuids gets
    /// separate entries.
    /// </summary>
    private struct GameKey
    {
        public long GameNumber;
        public long HeroUuid;

        public static GameKey Create(RoomStateChange stateChange, long heroUuid)
        {
            return new GameKey()
            {
                GameNumber = stateChange.GameNumber,
                HeroUuid = heroUuid,
            };
        }
    }

    /// <summary>
    /// Keyed by room settings id and hero uuid, so each hero on a table tracks its current game
    /// separately.
    /// </summary>
    private struct TableHandKey
    {
        public long TableKey;
        public long HandKey;

        public static TableHandKey Create(RoomStateChange stateChange, long heroUuid)
        {
            return new TableHandKey()
            {
                TableKey = stateChange.Room.Settings.Id,
                HandKey = heroUuid,
            };
        }
    }

    /// <summary>
    /// IsHudChanged mirrors the hand state's IsCompleted at the time the update was built.
    /// </summary>
    public class FrameUpdate
    {
        public HandModels.HandRecord? Hand;
        public HandState? HudState;
        public bool IsHudChanged;
    }

    private readonly Dictionary<GameKey, SCStateToHandFrameConverter> _scStateToHandFrameConverterByGameNumberAndHeroUuid = new();
    private readonly Dictionary<GameKey, LiveFrameConverter> _liveFrameConverterByGameKey = new();
    private readonly Dictionary<GameKey, List<RoomStateChange>> _stateChangesByGameNumberAndHeroUuid = new();
    /// <summary>
    /// Only EnumerateUpdates writes this map, and neither RemoveGame nor ClearAll clears it.
    /// </summary>
    private readonly Dictionary<TableHandKey, GameKey> _gameKeyByTableHand = new();

    private readonly object _syncObject = new();

    /// <summary>
    /// Resolved once when the cache is built and may be null.
    /// </summary>
    private PmHeroUuidFromTrafficProvider? _getHeroUuid = Workflow.Get<PmHeroUuidFromTrafficProvider>();
}
