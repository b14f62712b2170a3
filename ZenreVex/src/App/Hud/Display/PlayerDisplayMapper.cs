/*
 * Turns one player's state within a hand record into the flat display data the HUD binds to. The
 * player's nickname is tagged with the room, and the stack sizes are given again in big blinds and
 * in M.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using HandModels;

namespace App.Hud.Display
{
    public class PlayerDisplayMapper
    {
        /// <summary>
        /// Static and stateless: the result depends only on the hand and the player, so it can be
        /// rebuilt on each hand update. A null filter-id list becomes an empty set, and duplicate
        /// ids collapse when they are copied into the HashSet.
        /// </summary>
        public static PlayerDynamicDisplayData BuildDisplayData(HandRecord hand, PlayerState player, List<int> hitDisplayFiltersIds)
        {
            // Each stack figure divides a nullable player amount by the big blind or by the orbit
            // cost, and stays null when the amount is absent. For example, 1500 over a 100 big
            // blind gives 15 before RoundDeviation. IsHeroFolded short-circuits, so Hero is only
            // read when the hand has a hero.
            PlayerDynamicDisplayData data = new PlayerDynamicDisplayData()
            {
                Player = player.Nickname.ToNicknameRoom(hand.Room),
                CurrentStreet = hand.LastStreet,
                HitedDisplayFiltersIds = hitDisplayFiltersIds != null ? hitDisplayFiltersIds.ToHashSet() : new HashSet<int>(),
                IsFolded = player.IsWinner,
                OpenRaisedPreflop = player.IsEliminated,
                Called3betPreflop = player.IsSqueezed,
                CalledOpenRaisePreflop = player.IsBusted,
                Did3betPreflop = player.IsVoluntary,
                IsHeadsUpOnFlop = player.IsShortStacked,
                EffStackOnFirstActionInBB = player.Rebuy.HasValue ? (player.Rebuy.Value / hand.BigBlindAmount).RoundDeviation() : (double?)null,
                EffStackOnFirstActionInM = player.Rebuy.HasValue ? (player.Rebuy.Value / hand.OrbitCost).RoundDeviation() : (double?)null,
                EffStackOnFirstActionAmongVpipedInBB = player.Addon.HasValue ? (player.Addon.Value / hand.BigBlindAmount).RoundDeviation() : (double?)null,
                EffStackOnFirstActionAmongVpipedInM = player.Addon.HasValue ? (player.Addon.Value / hand.OrbitCost).RoundDeviation() : (double?)null,
                PlayersLeftCount = hand.PlayersLeftCount,
                IsHeroFolded = !hand.IsHero || hand.Hero.IsWinner
            };

            return data;
        }
    }
}
