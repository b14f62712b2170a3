/*
 * Resolves which color marker is shown for a player or an alias. A marker the user set wins if its
 * Id still exists in the current configuration; otherwise RegHelper decides whether the reg or the
 * fish border marker is used. User-set markers live in two repositories, one for aliases and one
 * for single players, and every save publishes ColorMarkerChanged. The border markers and the
 * configuration reference are loaded in the constructor and reloaded whenever the
 * ConfigColorMarkers singleton changes.
 */
using System;
using System.Linq;
using Common.CompositeEvents;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class ColorMarkersProvider : IColorMarkersProvider
    {
        private ColorMarker borderMarkerForReg;
        private ColorMarker borderMarkerForFish;
        private ConfigColorMarkers configColorMarkers;

        private IRegHelper RegHelper;

        private ColorMarkersRepository colorMarkersRepository;

        private readonly AliasColorMarkersRepository AliasColorMarkersRepository;

        /// <summary>
        /// Работа с метками игроков
        /// </summary>
        /// <param name="colorMarkersRepository"></param>
        /// <param name="aliasColorMarkersRepository"></param>
        /// <param name="iRegHelper"></param>
        public ColorMarkersProvider(ColorMarkersRepository colorMarkersRepository,
            AliasColorMarkersRepository aliasColorMarkersRepository, IRegHelper iRegHelper)
        {
            this.colorMarkersRepository = colorMarkersRepository;
            this.AliasColorMarkersRepository = aliasColorMarkersRepository;
            RegHelper = iRegHelper;

            // This must run before any GetMarker call, because GetMarker reads configColorMarkers
            // and the border markers that this call sets.
            ReloadRegFishMarkers(ConfigColorMarkers.I);
            EventAggregator.GetEvent<SingletonChanged<ConfigColorMarkers>>().Subscribe(
                ConfigColorMarkersSingletonChanged);
        }

        #region PlayerBase

        /// <summary>
        /// Dispatches on IsAlias. The PlayerAliasKey overloads of GetMarker and GetMarkerSetByUser
        /// route the same way, to the alias or the single-player overload.
        /// </summary>
        public void SetMarker(PlayerAliasKey playerAliasKey, ColorMarker marker)
        {
            if (playerAliasKey.IsAlias)
            {
                SetMarker(playerAliasKey.AliasId, marker);
            }
            else
            {
                SetMarker(playerAliasKey.SinglePlayer, marker);
            }
        }

        public void SetMarker(int aliasId, ColorMarker marker)
        {
            AliasColorMarker aliasColorMarker = new AliasColorMarker()
            {
                AliasId = aliasId,
                ColorMarker = marker,
            };
            AliasColorMarkersRepository.Save(aliasColorMarker);
            EventAggregator.GetEvent<ColorMarkerChanged>().Publish(new ColorMarkerChangedEventArgs(aliasId, marker));
            // After the alias entry is saved, the same marker is written for each player in the
            // alias, so each member's single-player lookup returns it too. Each of those writes
            // publishes its own ColorMarkerChanged. If no alias entity is found, only the alias
            // entry is saved.
            PlayerAlias playerAlias = aliasId.FindEntity<PlayerAlias>();
            if (playerAlias != null)
            {
                foreach (NicknameRoom player in playerAlias.Players)
                {
                    SetMarker(player.Nickname.ToNicknameRoom(player.Room), marker);
                }
            }
        }

        public void SetMarker(NicknameRoom player, ColorMarker marker)
        {
            PlayerColorMarker playerColorMarker = new PlayerColorMarker()
            {
                ColorMarker = marker,
                Player = player
            };
            colorMarkersRepository.Save(playerColorMarker);
            EventAggregator.GetEvent<ColorMarkerChanged>().Publish(new ColorMarkerChangedEventArgs(player, marker));
        }

        public ColorMarkerResult GetMarker(PlayerAliasKey playerAliasKey, GameTypeProfile gameTypeProfileToCheckReg)
        {
            return playerAliasKey.IsAlias
                ? GetMarker(playerAliasKey.AliasId, gameTypeProfileToCheckReg)
                : GetMarker(playerAliasKey.SinglePlayer, gameTypeProfileToCheckReg);
        }

        public ColorMarkerResult GetMarker(int aliasId, GameTypeProfile gameTypeToCheckReg)
        {
            var marker = AliasColorMarkersRepository.Get(aliasId);
            // The saved marker is matched by Id against the current configuration, and the
            // configuration's instance is the one returned. A saved marker whose Id no longer
            // exists in the configuration falls through to the reg/fish border.
            ColorMarker cm = marker != null
                ? configColorMarkers.ColorMarkers.FirstOrDefault(h => h.Id.Equals(marker.ColorMarker.Id))
                : null;
            if (cm != null)
                return new ColorMarkerResult(cm, false);

            // The flag is true only on this fallback path and false only for a user-set marker
            // found in the configuration. For example, an alias with no saved marker that
            // RegHelper reports as a reg gets borderMarkerForReg with true.
            return new ColorMarkerResult(RegHelper.IsReg(aliasId, gameTypeToCheckReg) ? borderMarkerForReg : borderMarkerForFish, true);
        }

        public ColorMarkerResult GetMarker(NicknameRoom player, GameTypeProfile gametypeToCheckReg)
        {
            var marker = colorMarkersRepository.Get(player);
            ColorMarker cm = marker != null
                ? configColorMarkers.ColorMarkers.FirstOrDefault(h => h.Id.Equals(marker.ColorMarker.Id))
                : null;
            if (cm != null)
                return new ColorMarkerResult(cm, false);

            // The same fallback as for an alias, except that reg status is checked by nickname and
            // room instead of alias Id.
            return new ColorMarkerResult(
                RegHelper.IsReg(player.Nickname, player.Room, gametypeToCheckReg) ? borderMarkerForReg : borderMarkerForFish, true);
        }

        public ColorMarker GetMarkerSetByUser(PlayerAliasKey playerAliasKey)
        {
            return playerAliasKey.IsAlias
                ? GetMarkerSetByUser(playerAliasKey.AliasId)
                : GetMarkerSetByUser(playerAliasKey.SinglePlayer);
        }

        public ColorMarker GetMarkerSetByUser(int aliasId)
        {
            // Unlike GetMarker, this returns the stored marker as saved, without checking it
            // against the configuration, and it returns null when nothing is stored.
            return AliasColorMarkersRepository.Get(aliasId)?.ColorMarker;
        }

        public ColorMarker GetMarkerSetByUser(NicknameRoom player)
        {
            return colorMarkersRepository.Get(player)?.ColorMarker;
        }

        #endregion

        public void ReloadRegFishMarkers(ConfigColorMarkers config)
        {
            //Подобраем метки поумолчанию
            borderMarkerForReg = config.ColorMarkers.FirstOrDefault(cm => cm.IsReg)
                              ?? new ConfigColorMarkers().Default().ColorMarkers.First(cm => cm.IsReg);
            // If the configuration lacks a marker of either kind, the matching marker from a
            // freshly built default configuration is used instead. First throws if even the
            // default has none.
            borderMarkerForFish = config.ColorMarkers.FirstOrDefault(cm => !cm.IsReg)
                                   ?? new ConfigColorMarkers().Default().ColorMarkers.First(cm => !cm.IsReg);

            // Assigned last. GetMarker resolves user markers against this instance, so markers
            // removed from the configuration stop matching.
            configColorMarkers = config;
        }

        private void ConfigColorMarkersSingletonChanged(ConfigColorMarkers configColorMarkers)
        {
            // Reloads from ConfigColorMarkers.I and ignores the event argument, so whatever the
            // singleton currently holds is what gets used.
            ReloadRegFishMarkers(ConfigColorMarkers.I);
        }
    }
}
