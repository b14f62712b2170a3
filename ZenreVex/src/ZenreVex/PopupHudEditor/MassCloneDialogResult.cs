using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// What the mass clone dialog asks for: either narrowing each cloned filter by the player's and
    /// villain's position, stacks and players count (CloneByParameters), or imposing the actions
    /// of a template filter on it; optionally the same narrowing as the cells' display conditions.
    /// </summary>
    public class MassCloneDialogResult
    {
        public bool CloneByParameters = true;

        public bool ApplyDisplayConditions;

        public Positions PlayerPosition;

        public Positions VillainPosition;

        public Range EffStackOnFirstActionRange = Range.ZeroToInf;

        public bool IsEffStacksizeInBB = true;

        public bool IsEffStackAmongVpiped;

        public Range InitialStacksizeRange = Range.ZeroToInf;

        public bool IsInitialStacksizeInBB = true;

        public Range PlayersCount = new Range(2, 10);

        /// <summary>
        /// The filter whose actions are imposed on each clone when CloneByParameters is false.
        /// </summary>
        public Filter TemplateFilter;

        /// <summary>
        /// Appended to a filter's name to name its clone.
        /// </summary>
        public string NameSuffix = " (clone)";
    }
}
