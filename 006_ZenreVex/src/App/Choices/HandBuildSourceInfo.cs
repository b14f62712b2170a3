using ZenreVex.Hud;
using ZenreVex.ParseAndProcess;

namespace App.Choices
{
    /// <summary>
    /// How a hand reached the program: parsed from a history (ParseResult), built from the side
    /// software's dynamic messages, from live actions of an integrated module (verified or not), or
    /// screened from a table picture. The HUD picks its rules by these flags.
    /// </summary>
    public class HandBuildSourceInfo
    {
        public bool IsDynamic;
        public bool IsIntegratratedDynamicHand;
        public bool IsLive;
        public bool IsLiveUnverified;
        public bool IsScreenedHand;

        /// <summary>
        /// The hand is still being played: later states of it will follow.
        /// </summary>
        public bool? IsPartial;

        public SideSoftware SideSoftware;

        /// <summary>
        /// What the room parser read, when the hand came from a history text.
        /// </summary>
        public HandParseResult ParseResult;
    }
}
