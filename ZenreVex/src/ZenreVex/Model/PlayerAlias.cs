/*
 * Groups several nickname and room pairs under one named entity, serialized with protobuf-net, and
 * answers which players it covers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class PlayerAlias : MultiEntity, IPlayersProvider, IEquatable<PlayerAlias>
    {
        [ProtoMember(1)] public List<NicknameRoom> Players = new List<NicknameRoom>();
        [ProtoMember(2, IsRequired = true)] public bool IntegrateIntoHud = true;

        public bool Equals(PlayerAlias other)
        {
            // Two aliases are equal when their Ids match, whatever players they hold.
            return other.Id == this.Id;
        }

        // IPlayersProvider impl
        public bool Contains(string nickname)
        {
            // Matches the nickname in any room.
            return Players.Any(h => h.Nickname == nickname);
        }
        public bool Contains(NicknameRoom player)
        {
            return Players.Contains(player);
        }

        public override string ToString()
        {
            var playersCount = Players.Count();
            // A single player shows just the name; otherwise the count follows, as in "Team (3)".
            if(playersCount == 1)
            {
                return Name;
            }
            return $"{Name} ({playersCount})";
        }

        public Rooms? GetRoom()
        {
            // With no players the count is zero, so the method returns null, just as it does when
            // the players come from several rooms.
            var rooms = Players.Select(h => h.Room).Distinct();
            if (rooms.Count() == 1)
            {
                return Players.First().Room;
            }
            return null;
        }

        public IEnumerable<NicknameRoom> GetPlayers() => Players.Distinct();
    }
}
