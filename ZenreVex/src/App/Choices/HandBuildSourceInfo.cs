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
        /// The hand's live messages came through the program's API channel.
        /// </summary>
        public bool IsReceivedByCalsaLiaApi;

        /// <summary>
        /// The hand is still being played: later states of it will follow.
        /// </summary>
        public bool? IsPartial;

        /// <summary>
        /// The hand is known to be over: no later state of it will follow.
        /// </summary>
        public bool IsFinished => IsPartial == false;

        public SideSoftware SideSoftware;

        /// <summary>
        /// What the room parser read, when the hand came from a history text.
        /// </summary>
        public HandParseResult ParseResult;

        /// <summary>
        /// The room hides the players' names at this table (anonymous table): their stats would
        /// belong to placeholders, so the HUD shows only the hero's.
        /// </summary>
        public bool RevealAll => ParseResult?.IsAnonimousTable == true;

        /// <summary>
        /// The hand was read from the client's memory dump or screen, which shows every player.
        /// </summary>
        public bool dump => IsScreenedHand;

        public HandBuildSourceInfo Settings => this;
    }
}
