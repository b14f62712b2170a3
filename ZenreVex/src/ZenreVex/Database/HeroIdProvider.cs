/*
 * Maps each nickname-and-room hero to a one-byte id, backed by the heroes table. The map is read
 * from the database on first use. An unknown hero gets a newly generated id that is added to the
 * map and inserted into the table. One lock guards the map, and because C# locks are reentrant,
 * GetHeroId can call Load and SaveHero while holding it.
 */
using Common;
using ZenreVex.Poker;
using Npgsql;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Database
{
    /// <summary>
    /// Provides byte ids for hero of each room
    /// </summary>
    public class HeroIdProvider
    {
        //nickname -> heroId
        private Dictionary<NicknameRoom, byte> heroIds = new Dictionary<NicknameRoom, byte>();

        private readonly object locker = new object();

        private bool loaded = false;

        public virtual byte GetHeroId(NicknameRoom hero)
        {
            lock (locker)
            {
                if (loaded is false)
                {
                    Load();
                }

                var heroId = heroIds.GetValue(hero);
                // A zero id is treated as unknown, and a new id is assigned.
                if (heroId == 0)
                {
                    return SaveHero(hero);
                }

                return heroId;
            }
        }

        public byte SaveHero(NicknameRoom hero)
        {
            lock (locker)
            {
                if (heroIds.ContainsKey(hero) is false)
                {
                    var newUniqueId = (byte)IdHelper.GenerateUniqueShortId(heroIds.Values.Select(h => (int)h).ToList());
                    heroIds.Add(hero, newUniqueId);

                    SaveToDatabase(hero, newUniqueId);

                    return newUniqueId;
                }

                // Zero means the hero already had an id.
                return 0;
            }
        }

        private void SaveToDatabase(NicknameRoom hero, byte newUniqueId)
        {
            global::Common.QueryExtensions.ExecuteNonQuery(
                "INSERT into heroes (nickname, room_id, heroId) values (@nickname, @roomId, @heroId)",
                new NpgsqlParameter("nickname", hero.Nickname),
                new NpgsqlParameter("roomId", (int)hero.Room),
                new NpgsqlParameter("heroId", (int)newUniqueId));
        }

        public void Load()
        {
            lock (locker)
            {
                var result = "Select * from heroes".ExecuteQuery(ReadHeroItem);
                // Replaces the whole map; ToDictionary throws if two rows share a nickname and
                // room.
                heroIds = result.ToDictionary(x => x.Nickname.ToNicknameRoom(x.Room), x => x.HeroId);
                loaded = true;
            }
        }

        private HeroFromDatabase ReadHeroItem(NpgsqlDataReader reader)
        {
            // Columns are read by position after select *, so column 0 is skipped and the table's
            // columns must stay in the order nickname, room, hero id.
            return new HeroFromDatabase()
            {
                Nickname = reader[1].ToString(),
                Room = (Rooms)reader[2].ToInt(),
                HeroId = (byte)reader[3].ToInt(),
            };
        }
    }

    public class HeroFromDatabase
    {
        public string Nickname;

        public Rooms Room;

        public byte HeroId;
    }
}
