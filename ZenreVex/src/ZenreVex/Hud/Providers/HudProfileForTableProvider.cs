using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Hud.Providers
{
    /// <summary>
    /// The HUD profile a table starts with: the one its game type is set to use.
    /// </summary>
    public class HudProfileForTableProvider : IHudProfileForTableProvider
    {
        private readonly IProfileForGametypeProvider profilesForGametypeProvider;

        public HudProfileForTableProvider(IProfileForGametypeProvider profilesForGametypeProvider)
        {
            this.profilesForGametypeProvider = profilesForGametypeProvider;
        }

        public HudProfile GetDefaultHudProfile(GameTypesRange gameType, nint tableHWnd)
        {
            return profilesForGametypeProvider.GetDefaultHudProfile(gameType);
        }
    }
}
