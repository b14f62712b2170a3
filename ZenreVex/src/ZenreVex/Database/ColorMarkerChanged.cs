/*
 * Declares Prism composite events that publishers and subscribers share through the event
 * aggregator. It also declares the payload classes carried by the badge and color marker events.
 * Each event class is an empty subclass: its type argument alone fixes what Publish passes to
 * subscribers.
 */
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Database
{
    public class ColorMarkerChanged : CompositePresentationEvent<ColorMarkerChangedEventArgs>
    {
    }

    public class PlayerBaseStatsLoaded : CompositePresentationEvent<int>
    {
    }

    public class StatisticsCleared : CompositePresentationEvent<object>
    {
    }

    public class PlayersrRepositoryReloaded : CompositePresentationEvent<object>
    {
    }

    public class PlayerBadgeActivated : CompositePresentationEvent<PlayersBadgeEventArgs>
    {
    }

    public class PlayerBadgeDeactivated : CompositePresentationEvent<PlayersBadgeEventArgs>
    {
    }

    public class PlayersBadgeEventArgs
    {
        public PlayerAliasKey PlayerAliasKey;
        public int BadgeId;
        public GameTypeProfile GameTypeProfile;

        /// <summary>
        /// Carries the player or alias, the badge Id and the game type profile together, so
        /// subscribers of both badge events get the same shape.
        /// </summary>
        public PlayersBadgeEventArgs(PlayerAliasKey playerAliasKey, int badgeId, GameTypeProfile gameTypeProfile)
        {
            PlayerAliasKey = playerAliasKey;
            BadgeId = badgeId;
            GameTypeProfile = gameTypeProfile;
        }
    }

    public class ColorMarkerChangedEventArgs
    {
        /// <summary>
        /// Wraps a single player as an alias key through FromSinglePlayer, so subscribers handle
        /// single players and aliases through one field.
        /// </summary>
        public ColorMarkerChangedEventArgs(NicknameRoom player, ColorMarker colorMarker) :
            this(PlayerAliasKey.FromSinglePlayer(player), colorMarker)
        {
        }

        /// <summary>
        /// Builds a key with only AliasId set; the key's other members keep their default values.
        /// </summary>
        public ColorMarkerChangedEventArgs(int aliasId, ColorMarker colorMarker)
            : this(new PlayerAliasKey {AliasId = aliasId}, colorMarker)
        {
        }

        public ColorMarkerChangedEventArgs(PlayerAliasKey playerAliasKey, ColorMarker colorMarker)
        {
            ColorMarker = colorMarker;
            PlayerAliasKey = playerAliasKey;
        }

        public ColorMarker ColorMarker;
        public PlayerAliasKey PlayerAliasKey;
    }
}
