/*
 * PlayerState copy that adds a KnownCards flag.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;

namespace ZenreVex {
    public class PlayerInHandAnalyzed : PlayerState {

        public bool KnownCards;

        /// <summary>
        /// Passes null to the base and copies only nickname, pocket cards and stack; KnownCards
        /// starts false.
        /// </summary>
        public PlayerInHandAnalyzed(PlayerState @base) : base(null) {
            Nickname = @base.Nickname;
            PocketCards = @base.PocketCards;
            Stack = @base.Stack;
        }
    }
}
