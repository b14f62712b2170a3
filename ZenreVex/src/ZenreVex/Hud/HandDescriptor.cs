using System.Collections.Generic;
using System.Linq;
using HandModels;

namespace ZenreVex.Hud
{
    /// <summary>
    /// A finished hand whose opponents' pocket cards are known, so the HUD of its table can show
    /// them.
    /// </summary>
    public class HandDescriptor
    {
        public HandRecord Hand { get; private set; }

        /// <summary>
        /// Nicknames of the players whose cards were shown, hero included.
        /// </summary>
        public List<string> PlayersWithKnownCards { get; private set; }

        /// <summary>
        /// Null when no opponent's cards are known.
        /// </summary>
        public static HandDescriptor FromHand(HandRecord hand)
        {
            if (hand == null || !hand.Players.Any(p => !p.IsHero && p.HasPocketCards))
                return null;

            return new HandDescriptor
            {
                Hand = hand,
                PlayersWithKnownCards = hand.Players.Where(p => p.HasPocketCards).Select(p => p.Nickname).ToList()
            };
        }
    }
}
