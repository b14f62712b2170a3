using System;
using System.Collections.Generic;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A player identified by nickname and room. Compared by value, so it serves as a dictionary
    /// key; ToStr gives the same identity as one string.
    /// </summary>
    [ProtoContract]
    public struct NicknameRoom : IEquatable<NicknameRoom>, IPlayersProvider
    {
        /// <summary>A single player provides itself.</summary>
        public IEnumerable<NicknameRoom> GetPlayers() => new[] { this };

        [ProtoMember(1)]
        public string Nickname { get; set; }

        [ProtoMember(2)]
        public Rooms Room { get; set; }

        public string ToStr()
        {
            return Nickname + "," + (int)Room;
        }

        public bool Equals(NicknameRoom other)
        {
            return Room == other.Room && string.Equals(Nickname, other.Nickname);
        }

        public override bool Equals(object obj)
        {
            return obj is NicknameRoom other && Equals(other);
        }

        public override int GetHashCode()
        {
            return ((Nickname?.GetHashCode() ?? 0) * 397) ^ (int)Room;
        }

        public override string ToString()
        {
            return Nickname + " (" + Room + ")";
        }
    }
}
