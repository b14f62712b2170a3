/*
 * Remembers known hero identities per room in a protobuf file and answers lookups against them.
 * PlayerIdInfoSet keeps one room's list and locks on that list, matching records with FromRecord
 * or by Uuid. HeroIdCache maps rooms to sets and loads the file lazily on first use. It rewrites
 * the whole file whenever a new hero is added. Clear only empties memory and leaves the file
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Choices;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.HandScreening
{
    [ProtoBuf.ProtoContract]
    public class PlayerIdInfoSet
    {
        [ProtoBuf.ProtoMember(1)]
        public List<PlayerId> PlayerIdInfos = new List<PlayerId>();

        public PlayerIdInfoSet()
        {
        }
        /// <summary>
        /// Keeps the caller's list as is, without copying it, so later changes through either
        /// reference are shared.
        /// </summary>
        public PlayerIdInfoSet(List<PlayerId> players)
        {
            PlayerIdInfos = players;
        }

        /// <summary>
        /// The existence check and the add run under one lock, so two threads cannot both add the
        /// same player; the nested lock in ContainsSamePlayer is re-entrant.
        /// </summary>
        public bool AddIfNotExists(PlayerId player)
        {
            lock (this.PlayerIdInfos)
            {
                if (!ContainsSamePlayer(player))
                {
                    this.PlayerIdInfos.Add(player);
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// Returns the first stored record, in list order, whose Uuid appears in playersUuids, or
        /// null.
        /// </summary>
        public PlayerId FindPlayerAmong(long[] playersUuids)
        {
            lock (this.PlayerIdInfos)
            {
                foreach (var info in PlayerIdInfos)
                {
                    if (playersUuids.Any(uuid => uuid == info.Uuid))
                    {
                        return info;
                    }
                }
            }
            return null;
        }
        public PlayerId FindPlayerAmong(params PlayerId[] players)
        {
            lock (this.PlayerIdInfos)
            {
                foreach (var info in PlayerIdInfos)
                {
                    if (players.Any(hero => hero.FromRecord(info)))
                    {
                        return info;
                    }
                }
            }
            return null;
        }
        public bool ContainsSamePlayer(PlayerId player)
        {
            lock (this.PlayerIdInfos)
            {
                return PlayerIdInfos.Any(i => i.FromRecord(player));
            }
        }
    }
    public class HeroIdCache
    {
        private Dictionary<Rooms, PlayerIdInfoSet> PlayersIdInfosSets = new Dictionary<Rooms, PlayerIdInfoSet>();
        private readonly object locker = new object();
        public bool IsLoaded;

        /// <summary>
        /// FindHeroIdsSet and AddHeroId call LoadIfRequired first, so the file is read before any
        /// lookup or addition.
        /// </summary>
        public PlayerIdInfoSet FindHeroIdsSet(Rooms room)
        {
            lock (this.locker)
            {
                this.LoadIfRequired();
                return this.PlayersIdInfosSets.GetValue(room);
            }
        }
        public virtual void AddHeroId(PlayerId hero, Rooms room)
        {
            if (hero == null) { throw new ArgumentNullException(nameof(hero)); }

            lock (this.locker)
            {
                this.LoadIfRequired();
                if (!this.PlayersIdInfosSets.TryGetValue(room, out PlayerIdInfoSet set))
                {
                    // A room seen for the first time gets an empty set, which AddIfNotExists then
                    // fills.
                    this.PlayersIdInfosSets.Add(room, set = new PlayerIdInfoSet());
                }
                if (set.AddIfNotExists(hero))
                {
                    this.Save();
                }
            }
        }
        public void LoadIfRequired()
        {
            lock (this.locker)
            {
                if (!this.IsLoaded)
                {
                    this.Load();
                }
            }
        }
        /// <summary>
        /// If the file is missing, the current dictionary is kept. A null result from deserializing
        /// becomes an empty dictionary. IsLoaded is set in both cases, so no later call reads the
        /// file again.
        /// </summary>
        public void Load()
        {
            lock (this.locker)
            {
                var path = this.GetFilePath();
                if (File.Exists(path))
                {
                    this.PlayersIdInfosSets = ProtoHelper
                        .DeserializeFromFile<Dictionary<Rooms, PlayerIdInfoSet>>(path) 
                                              ?? new Dictionary<Rooms, PlayerIdInfoSet>();
                }
                this.IsLoaded = true;
            }
        }
        public void Save()
        {
            lock (this.locker)
            {
                ProtoHelper.SerializeToFileOverwrite(this.GetFilePath(), this.PlayersIdInfosSets);
            }
        }
        /// <summary>
        /// IsLoaded stays true, so the cleared data is not reloaded from the file until Load is
        /// called directly.
        /// </summary>
        public void Clear()
        {
            lock (this.locker)
            {
                this.PlayersIdInfosSets.Clear();
            }
        }

        private string GetFilePath()
        {
            // The path depends on the process working directory at the time of the call.
            return Path.Combine(Environment.CurrentDirectory, "HerosCache.cg");
        }
    }
}
