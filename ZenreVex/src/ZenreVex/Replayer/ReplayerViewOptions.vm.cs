/*
 * Display switches for a replayer: navigation, hand list and HUD on by default, auto-play and mini
 * mode off, no HUD profile.
 */
using ZenreVex.Model;
using Common;

namespace ZenreVex.Replayer
{
    public class ReplayerViewOptions
    {
        public bool AutoPlay { get; set; } = false;
        public bool ShowNavigation { get; set; } = true;
        public bool ShowHandList { get; set; } = true;
        public bool ShowHud { get; set; } = true;

        public HudProfile HudProfile { get; set; } = null;

        public bool IsMini { get; set; } = false;
    }
}
