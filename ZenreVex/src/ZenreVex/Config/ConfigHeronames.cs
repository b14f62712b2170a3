/*
 * Records the hero nicknames per room, saved with protobuf to Heronames.cg in the working
 * directory and shared through the lazily loaded I. Rooms for which HasPokerMasterAlternative is
 * true keep any number of names in PokerMasterHeronames. Other rooms keep one name each in
 * Heronames, and a new name replaces the old one. The Heronames dictionary also serves as the lock
 * for both collections. After SubscribeToAutoImport, each auto-imported hand that carries a hero
 * name is recorded and saved when it differs from the stored name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Poker;
using ZenreVex.Import;
using Common;
using ProtoBuf;
using App.Choices;
using HandModels;
using HandRecord = HandModels.HandRecord;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    public class ConfigHeronames : SingleFileObject<ConfigHeronames>
    {
        #region Static

        private static ConfigHeronames _instance;
        public static ConfigHeronames I
        {
            get { return _instance ?? (_instance = new ConfigHeronames().Load()); }
        }

        #endregion Static

        [ProtoMember(1)]   
        public Dictionary<Rooms, string> Heronames = new Dictionary<Rooms,string>();

        [ProtoMember(2)]
        public HashSet<string> PokerMasterHeronames = new HashSet<string>();

        public ConfigHeronames()
            : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\Heronames.cg")
        { }

        public string GetSingleHeroname(Rooms room)
        {
            return GetSingleHeroname_(room);
        }

        /// <param name="h">Not PokerMaster</param>
        private string GetSingleHeroname_(Rooms h)
        {
            lock (Heronames)
            {
                // PokerMaster throws because its names live in the set, not the dictionary.
                if (h == Rooms.PokerMaster)
                    throw new InvalidOperationException("PokerMaster may have several heronames");

                return Heronames.GetValue(h);
            }
        }

        public void SetHeroname(Rooms room, string heroname)
        {   
            lock (Heronames)
            {
                // This check comes before the dictionary, so such rooms get no dictionary entry
                // through this method; AddIfNotContains keeps duplicate names out of the set.
                if (RoomAttributeExtensions.HasPokerMasterAlternative(room))
                {
                    PokerMasterHeronames.AddIfNotContains(heroname);
                    return;
                }
                
                Heronames.AddOrSet(room, heroname);
            }
        }

        public List<NicknameRoom> GetAllHeros()
        {
            lock (Heronames)
            {
                // A new list is built under the lock, so callers can enumerate it while other
                // threads change the collections; every set entry is tagged as PokerMaster.
                List<NicknameRoom> ret = new List<NicknameRoom>();

                foreach (var p in Heronames)
                    ret.Add(p.Value.ToNicknameRoom(p.Key));

                foreach (var p in PokerMasterHeronames)
                    ret.Add(p.ToNicknameRoom(Rooms.PokerMaster));

                return ret;
            }
        }

        public bool IsHero(string nickname, Rooms room)
        {
            if (RoomAttributeExtensions.HasPokerMasterAlternative(room))
                return PokerMasterHeronames.Contains(nickname);
            else
                return ConfigRooms.Instance.GetHeroname(room) == nickname || GetSingleHeroname_(room) == nickname;
        }

        public void SubscribeToAutoImport()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(AutoImport_HandAutoImported);
        }

        private void AutoImport_HandAutoImported(HandRecord importResult)
        {
            // SetHeroname takes the same lock again; Monitor locks are reentrant on one thread, so
            // this does not block.
            lock (Heronames)
            {
                if (importResult.GetRoom() == Rooms.PokerMaster)
                {
                    if (importResult.HeroName != null && !PokerMasterHeronames.Contains(importResult.HeroName))
                    {
                        SetHeroname(Rooms.PokerMaster, importResult.HeroName);
                        Save();
                    }
                }
                else
                {
                    // Saves only on a change: with "A" stored, an imported "B" replaces it and
                    // saves, and an imported "A" does nothing.
                    if (importResult.HeroName != null && (!Heronames.ContainsKey(importResult.GetRoom()) || Heronames[importResult.GetRoom()] != importResult.HeroName))
                    {
                        SetHeroname(importResult.GetRoom(), importResult.HeroName);
                        Save();
                    }   
                }
            }
        }
    }
}
