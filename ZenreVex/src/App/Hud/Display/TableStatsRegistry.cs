using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using DictionaryExtensions = Common.CollectionExtentions;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Import;

namespace App.Hud.Display
{
    /// <summary>
    /// Per-window player stats, fed by PsdChanged events. Players who leave a table are dropped
    /// only after being absent for more than 20 minutes.
    /// </summary>
    public class TableStatsRegistry
    {
        public Dictionary<IntPtr, TablePlayerStats> TablesByHandle = new Dictionary<IntPtr, TablePlayerStats>();

        private readonly List<StaleEntry> _staleEntries = new List<StaleEntry>();
        private readonly object _sync = new object();

        public TableStatsRegistry()
        {
            Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(OnPsdChanged);
        }

        public PlayerStatisticsData GetPlayerStatistics(TableKey tableKey, string nickname)
        {
            if (tableKey == null)
                throw new ArgumentNullException("tableId");
            if (tableKey.Handle == IntPtr.Zero)
                throw new ArgumentException("tableId.TableHwnd can't be zero");
            if (string.IsNullOrWhiteSpace(nickname))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(nickname));

            lock (_sync)
            {
                if (!tableKey.IsZoom)
                    return FindTableStats(tableKey.Handle)?.GetPlayerStats(nickname);
            }

            // Reached only for zoom keys, because the non-zoom path always returns inside the
            // lock.
            throw new NotImplementedException("Table HUD for zoom is not implemented");
        }

        public TablePlayerStats FindTableStats(IntPtr tableHandle)
        {
            return DictionaryExtensions.GetValue(TablesByHandle, tableHandle);
        }

        private void OnPsdChanged(PsdChangedEventArgs args)
        {
            if (args.PlayerAliasKey.IsAlias)
                return;

            // Hands that are skipped here never create table entries.
            if (args.Hand == null || args.Hand.A().c.b || args.Hand.A().E && !AutoImportWorker.IsStarted)
                return;

            if (args.Hand.TableHwnd == IntPtr.Zero)
                return;

            lock (_sync)
            {
                var tableStats = FindTableStats(args.Hand.TableHwnd);
                if (tableStats == null)
                {
                    var tableKey = new TableKey
                    {
                        Handle = args.Hand.TableHwnd,
                        IsZoom = args.Hand.A().c.b
                    };
                    tableStats = new TablePlayerStats(tableKey);
                    TablesByHandle.Add(args.Hand.TableHwnd, tableStats);
                }

                tableStats.UpdatePlayerStats(args.PlayerAliasKey.SinglePlayer.Nickname, args.PlayerCheckData, args.Hand);
            }
        }

        /// <summary>
        /// The first time a player is seen missing, the time is recorded, and a later appearance in
        /// keepNicknames clears the record. Stats are removed once the record is older than 20
        /// minutes; for example, missing at 10:00 and still absent on a call at 10:21, the player
        /// is removed. Expiry checks every table's records, not just this table's.
        /// </summary>
        public void PruneStalePlayers(IntPtr tableHandle, List<string> keepNicknames)
        {
            lock (_sync)
            {
                var missingNicknames = TablesByHandle == null
                    ? null
                    : DictionaryExtensions.GetValue(TablesByHandle, tableHandle)?.PlayersByNickname.Keys
                        .Where(nickname => !keepNicknames.Contains(nickname))
                        .ToList();

                if (missingNicknames?.Count > 0)
                {
                    foreach (var nickname in missingNicknames)
                    {
                        if (!LinqExtensions.Contains(_staleEntries, entry => entry.TableHandle == tableHandle && entry.Nickname == nickname))
                        {
                            _staleEntries.Add(new StaleEntry
                            {
                                TableHandle = tableHandle,
                                Nickname = nickname,
                                LastSeen = DateTime.Now
                            });
                        }
                    }
                }

                _staleEntries.RemoveAll(entry => entry.TableHandle == tableHandle && keepNicknames.Contains(entry.Nickname));

                // Removals are collected first and applied after the loop, because a List cannot
                // be modified while it is being enumerated.
                var removedEntries = new List<StaleEntry>();
                foreach (var entry in _staleEntries)
                {
                    if ((DateTime.Now - entry.LastSeen).TotalMinutes > 20)
                    {
                        RemovePlayerFromTable(entry.TableHandle, entry.Nickname);
                        removedEntries.Add(entry);
                    }
                }

                removedEntries.ForEach(entry => _staleEntries.Remove(entry));
            }
        }

        public void RetainPlayers(IntPtr tableHandle, List<string> nicknames)
        {
            // An empty or null list is ignored, so a failed or empty seat read never wipes a
            // table.
            if (nicknames != null && nicknames.Count > 0)
            {
                lock (_sync)
                {
                    var tableStats = DictionaryExtensions.GetValue(TablesByHandle, tableHandle);
                    if (tableStats == null)
                        return;
                    tableStats.RemovePlayersExcept(nicknames);
                }
            }
        }

        public void RemovePlayerFromTable(IntPtr tableHandle, string nickname)
        {
            lock (_sync)
            {
                var tableStats = DictionaryExtensions.GetValue(TablesByHandle, tableHandle);
                if (tableStats == null)
                    return;
                tableStats.RemovePlayer(nickname);
            }
        }

        public void RemoveTable(IntPtr tableHandle)
        {
            lock (_sync)
            {
                DictionaryExtensions.RemoveIfExists(TablesByHandle, tableHandle);
            }
        }

        private class StaleEntry
        {
            public IntPtr TableHandle;
            public string Nickname;
            public DateTime LastSeen;
        }
    }
}
