/*
 * Holds the postflop diagram settings: display flags, font sizes, minimum cell heights, and
 * per-street lists of filter group ids, kept separately for Hold'em and Omaha. The settings are
 * written as protobuf to PostflopDiagram.cg2, and the static Instance loads them once.
 * GetPostflopGroups chooses one list by game and street, and GetAllActiveGroups merges all six
 * lists. Default builds a fresh object whose lists are filled by looking up group names in the
 * FilterGroup repository from Workflow, so that repository must be registered before Default is
 * called.
 */
using Common;
using dalbeRel;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Placeholders;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    [Serializable]
    [AutoView]
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigPostflopDiagramViewModel))]
    public partial class ConfigPostflopDiagram : SingleFileObject<ConfigPostflopDiagram>, IHasDefault<ConfigPostflopDiagram>
    {
        static ConfigPostflopDiagram instance;
        /// <summary>
        /// The first access builds the object and loads the saved file; every later access returns
        /// the cached object.
        /// </summary>
        public static ConfigPostflopDiagram Instance => instance ?? (instance = new ConfigPostflopDiagram().Load());

        [ProtoMember(1)]
        public bool IsVertical;
        [ProtoMember(2)]
        public bool ShowPercents;
        [ProtoMember(3)]
        public bool ShowHandsCount;
        [ProtoMember(4)]
        public bool ShowWeakHandsPercent;
        [ProtoMember(5)]
        public bool IndicatorsHasEqualSizes;
        [ProtoMember(6)]
        public bool DivideValuesByWtsd;

        /// <summary>
        /// The group id lists are marked for AutoView to skip. They are filled by Default or by
        /// loading the file.
        /// </summary>
        [ProtoMember(7)]
        [AutoView(IsIngored = true)]
        public List<int> FlopGroups = new List<int>();
        [ProtoMember(8)]
        [AutoView(IsIngored = true)]
        public List<int> TurnGroups = new List<int>();
        [ProtoMember(9)]
        [AutoView(IsIngored = true)]
        public List<int> RiverGroups = new List<int>();

        [ProtoMember(10)]
        public double HandsCountFontSize = 12;
        [ProtoMember(11)]
        public double WeakHandsPercentFontSize = 14;

        [ProtoMember(12)]
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch;
        [ProtoMember(13)]
        public bool ExcludeIfFacedRaiseOrBetInHudPopups;

        [ProtoMember(14)]
        public int MinHeightPerCellInHud = 15;
        [ProtoMember(15)]
        public int MinHeightPerCellInPopup = 15;

        /// <summary>
        /// The Omaha lists take protobuf tags 16–18, so their tags are separate from the Hold'em
        /// lists at 7–9.
        /// </summary>
        [ProtoMember(16)]
        [AutoView(IsIngored = true)]
        public List<int> FlopGroupsOmaha = new List<int>();
        [ProtoMember(17)]
        [AutoView(IsIngored = true)]
        public List<int> TurnGroupsOmaha = new List<int>();
        [ProtoMember(18)]
        [AutoView(IsIngored = true)]
        public List<int> RiverGroupsOmaha = new List<int>();

        public ConfigPostflopDiagram() : base(new SaveLoadObjectProto(), Directories.Config + "\\" + "PostflopDiagram" + ".cg2")
        {
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that adds to it changes this config.
        /// </summary>
        public List<int> GetPostflopGroups(Streets street, bool isOmaha)
        {
            if (!isOmaha)
                return GetPostflopGroupsHoldem(street);
            return GetPostflopGroupsOmaha(street);
        }

        public List<int> GetPostflopGroupsHoldem(Streets street)
        {
            if (street == Streets.Flop)
                return FlopGroups;
            if (street == Streets.Turn)
                return TurnGroups;
            if (street == Streets.River)
                return RiverGroups;

            // Preflop or any other non-postflop street ends here.
            throw new ArgumentException("Getting postflop groups for non potstlop street");
        }

        public List<int> GetPostflopGroupsOmaha(Streets street)
        {
            if (street == Streets.Flop)
                return FlopGroupsOmaha;
            if (street == Streets.Turn)
                return TurnGroupsOmaha;
            if (street == Streets.River)
                return RiverGroupsOmaha;

            // Same rule as the Hold'em version: only flop, turn and river have lists.
            throw new ArgumentException("Getting postflop omaha groups for non potstlop street");
        }

        public IEnumerable<int> GetAllActiveGroups()
        {
            // Omaha ids come first, then the Hold'em ids not already seen. For example, Omaha
            // [4,9] and Hold'em [9,2] give 4,9,2.
            return GetAllActiveGroupsOmaha().Union(GetAllActiveGroupsHoldem()).Distinct();
        }

        public IEnumerable<int> GetAllActiveGroupsHoldem()
        {
            // Union keeps first-seen order and drops repeats across the three streets.
            return FlopGroups.Union(TurnGroups).Union(RiverGroups);
        }

        public IEnumerable<int> GetAllActiveGroupsOmaha()
        {
            return FlopGroupsOmaha.Union(TurnGroupsOmaha).Union(RiverGroupsOmaha);
        }

        /// <summary>
        /// Builds a new object rather than changing this one, and only the six group lists differ
        /// from the field initializers. Each list's id order follows the order of the names below.
        /// </summary>
        public ConfigPostflopDiagram Default()
        {
            var flopGroupNames = new List<string>
            {
                "group flop overs kq, kj, qj", "group flop trash", "group flop ak, aq, aj", "group flop ahigh",
                "group flop gutshot", "group flop draw", "group flop pair + draw", "group flop low pp",
                "group flop lp", "group flop mp", "group flop tpwk", "group flop tpgk",
                "group flop overpair", "group flop set", "group flop 2pair+"
            };
            var turnGroupNames = new List<string>
            {
                "group turn overs kq, kj, qj", "group turn trash", "group turn overs ak, aq, aj", "group turn ahigh",
                "group turn gutshot", "group turn draw", "group turn draw + pair", "group turn lp",
                "group turn mp", "group turn tpwk", "group turn tpgk", "group turn overpair",
                "group turn set", "group turn 2pair+"
            };
            var riverGroupNames = new List<string>
            {
                "group river missed overs", "group river missed trash", "group river ahigh", "group river missed draw",
                "group river lp", "group river mp", "group river tpwk", "group river tptk",
                "group river overpair", "group river set", "group river 2pair+"
            };
            var flopGroupNamesOmaha = new List<string>
            {
                "group flop trips+", "group flop 2pairs", "group flop overpair", "group flop tptk",
                "group flop combo draw", "group flop draw omaha", "group flop top pair omaha",
                "group flop weak pair omaha", "group flop trash omaha"
            };
            var turnGroupNamesOmaha = new List<string>
            {
                "group turn trips+", "group turn 2pairs", "group turn overpair", "group turn tptk",
                "group turn combo draw", "group turn draw omaha", "group turn top pair omaha",
                "group turn weak pair omaha", "group turn trash omaha"
            };
            var riverGroupNamesOmaha = new List<string>
            {
                "group river trips+", "group river 2pairs", "group river overpair", "group river tptk",
                "group river top pair omaha", "group river missed draw omaha", "group river weak pair omaha",
                "group river missed trash omaha"
            };

            // ToList runs the lookups right away, so a missing group name makes Default itself
            // throw instead of failing later during enumeration.
            return new ConfigPostflopDiagram
            {
                FlopGroups = GetGroupIds(flopGroupNames).ToList(),
                TurnGroups = GetGroupIds(turnGroupNames).ToList(),
                RiverGroups = GetGroupIds(riverGroupNames).ToList(),
                FlopGroupsOmaha = GetGroupIds(flopGroupNamesOmaha).ToList(),
                TurnGroupsOmaha = GetGroupIds(turnGroupNamesOmaha).ToList(),
                RiverGroupsOmaha = GetGroupIds(riverGroupNamesOmaha).ToList(),
            };
        }

        /// <summary>
        /// Ids of the filter groups with these names, in the order given; a name no loaded group
        /// has throws.
        /// </summary>
        private static IEnumerable<int> GetGroupIds(IEnumerable<string> names)
        {
            // The repository is fetched once per call, and every name is looked up in it.
            var groups = Workflow.GetOrThrow<EntityRepository<FilterGroup>>();
            // Select is lazy: each GetByName runs only when the result is enumerated.
            return names.Select(name => groups.GetByName(name).Id);
        }

        /// <summary>
        /// This field is static and has no ProtoMember, so it is shared by every instance and never
        /// saved.
        /// </summary>
        public static Brush RestrictedDiagramTextForegound = Brushes.White;
    }
}
