using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;

namespace Hud.Stats
{
    public static class HotKeyComboListExtensions
    {
        /// <summary>
        /// The list holds a combo with the same modifiers and keys.
        /// </summary>
        public static bool ContainsSameKey(this List<HotKeyCombo> combos, HotKeyCombo combo)
        {
            return combos.Any(c => c.IsSame(combo));
        }
    }
}
