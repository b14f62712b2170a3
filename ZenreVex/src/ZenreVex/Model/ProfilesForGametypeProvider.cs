using System.Linq;
using Common;
using Placeholders;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// The HUD profile, popup profile and HUD hot keys chosen for a game type in the game type
    /// settings: those of the most specific game type profile that covers the game. A profile
    /// chosen there that no longer exists gives the first one there is.
    /// </summary>
    public class ProfilesForGametypeProvider : IProfileForGametypeProvider
    {
        public HudProfile GetDefaultHudProfile(GameTypesRange gameType)
        {
            return GetEntityOrFirst<HudProfile>(FindGameTypeProfile(gameType)?.DefaultHudProfileId ?? 0);
        }

        public PopupProfile GetPopupProfile(GameTypesRange gameType)
        {
            return GetEntityOrFirst<PopupProfile>(FindGameTypeProfile(gameType)?.PopupProfileId ?? 0);
        }

        public HudProfileHotKeyOptions GetHudProfileHotKeyOptions(GameTypesRange gameType)
        {
            return FindGameTypeProfile(gameType)?.HudProfileHotKeyOptions ?? new HudProfileHotKeyOptions();
        }

        /// <summary>
        /// Of the profiles whose range holds the game, the one whose range lies inside all the
        /// others'.
        /// </summary>
        public static GameTypeProfile FindGameTypeProfile(GameTypesRange gameType)
        {
            var covering = ConfigGameTypes.I.GameTypeProfiles
                .Where(profile => gameType.Equals(profile.GameTypesRange) || gameType.IsSubtypeOf(profile.GameTypesRange))
                .ToList();

            return covering.FirstOrDefault(profile => covering.All(other => other == profile
                       || profile.GameTypesRange.Equals(other.GameTypesRange)
                       || profile.GameTypesRange.IsSubtypeOf(other.GameTypesRange)))
                   ?? covering.FirstOrDefault();
        }

        private static T GetEntityOrFirst<T>(int id) where T : MultiEntity
        {
            var repository = Workflow.Get<EntityRepository<T>>();
            return repository.FindById(id) ?? repository.Entities.FirstOrDefault();
        }
    }
}
