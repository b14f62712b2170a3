/*
 * Identifies either one nickname in a room or a saved PlayerAlias by id; a nonzero AliasId means
 * the key is an alias. Members whose names end in Uncached look the alias up again on every call.
 * TitleUncached and PlayersEnumerated give null or nothing for a missing alias, while
 * AliasUncached and ContainsPlayerUncached throw through GetEntityOrThrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Poker;

#nullable enable

namespace ZenreVex.Model
{
    /// <summary>
    /// Represents either single player or PlayerAlias (many nicknames).
    /// </summary>
    public struct PlayerAliasKey
    {
        private NicknameRoom singlePlayer;
        private int aliasId;

        public NicknameRoom SinglePlayer { readonly get => this.singlePlayer; set => this.singlePlayer = value; }
        public int AliasId { readonly get => this.aliasId; set => this.aliasId = value; }
        /// <summary>
        /// An id of zero is reserved for the single player form, so FromAlias(0) gives a key that
        /// is not an alias.
        /// </summary>
        public bool IsAlias => this.AliasId != 0;

        /// <summary>
        /// Throws whenever TitleUncached is null, for example when the alias id finds no stored
        /// alias.
        /// </summary>
        public string TitleUncachedOrThrow => this.TitleUncached ?? 
            throw new InvalidOperationException("Title can't be null for PlayerAliasKey with aliasId = " + this.AliasId);

        public string? TitleUncached
        {
            get
            {
                if (this.AliasId == 0)
                {
                    return this.SinglePlayer.Nickname;
                }
                else
                {
                    var playerAlias = Common.MultyEntityExtensions.FindEntity<PlayerAlias>(this.AliasId);
                    return playerAlias?.Name;
                }
            }
        }
        
        public PlayerAlias? AliasUncached => this.IsAlias ? this.AliasId.GetEntityOrThrow<PlayerAlias>() : null;

        /// <summary>
        /// The alias is looked up only when enumeration starts, and a missing alias yields an empty
        /// sequence.
        /// </summary>
        public IEnumerable<NicknameRoom> PlayersEnumerated
        {
            get
            {
                if(!this.IsAlias)
                {
                    yield return this.SinglePlayer;
                    yield break;
                }
                var alias = Common.MultyEntityExtensions.FindEntity<PlayerAlias>(this.AliasId);
                if(alias == null)
                {
                    yield break;
                }
                foreach (var player in alias.Players)
                {
                    yield return player;
                }
            }
        }

        /// <summary>
        /// Compares nicknames only and ignores the room, both for the single player and for alias
        /// members.
        /// </summary>
        public bool ContainsPlayerUncached(string nickname)
        {
            if(!this.IsAlias)
            {
                return this.SinglePlayer.Nickname == nickname;
            }
            else
            {
                return this.AliasUncached!.Contains(nickname);
            }
        }
        public static PlayerAliasKey FromAlias(int aliasId)
        {
            return new PlayerAliasKey()
            {
                AliasId = aliasId,
            };
        }
        public static PlayerAliasKey FromSinglePlayer(NicknameRoom player)
        {
            return new PlayerAliasKey()
            {
               SinglePlayer = player,
            };
        }

        public static PlayerAliasKey FromSinglePlayer(string nickname, Rooms room)
        {
            return new PlayerAliasKey()
            {
                SinglePlayer = new NicknameRoom()
                {
                    Nickname = nickname,
                    Room = room,
                },
            };
        }
        /// <summary>
        /// The default key has AliasId 0, so it counts as a single player whose SinglePlayer is the
        /// default value.
        /// </summary>
        public static PlayerAliasKey Empty => default;
    }

    public static class PlayerAliasKeyExtensions
    {
        /// <summary>
        /// Wraps the nickname and room into a NicknameRoom and makes a single player key from it.
        /// </summary>
        public static PlayerAliasKey ToPlayerAliasKey(this string nickname, Rooms room) => PlayerAliasKey.FromSinglePlayer(nickname.ToNicknameRoom(room));
    }
}
