/*
 * Holds the preflop diagram settings: cell backgrounds, foreground, color bands for raise and call
 * values, flags for when second and alternative ranges are shown, and named hand range groups. The
 * settings are written as protobuf to PreflopDiagram.cg2, and the static Instance loads them once.
 * Default fills the color bands and the range groups. The static PreflopRangeGroups is a separate
 * list that every instance shares and that is never saved.
 */
using Common;
using dalbeRel;
using ZenreVex.Model;
using ZenreVex.Poker;
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ZenreVex.Config
{
    [Serializable]
    [Config]
    [ViewModel(typeof(ConfigPreflopDiagramViewModel))]
    [ProtoContract]
    public class ConfigPreflopDiagram : SingleFileObject<ConfigPreflopDiagram>, IHasDefault<ConfigPreflopDiagram>
    {
        static ConfigPreflopDiagram instance;
        /// <summary>
        /// The first access builds the object and loads the saved file; every later access returns
        /// the cached object.
        /// </summary>
        public static ConfigPreflopDiagram Instance => instance ?? (instance = new ConfigPreflopDiagram().Load());

        [ProtoMember(1)]
        public string OffsuitBackground = "#FF303030";
        [ProtoMember(2)]
        public string SuitBackground = "#FF2B2B2B";
        [ProtoMember(3)]
        public string PairsBackground = "#FF141414";
        [ProtoMember(4)]
        public string Foreground = "Black";

        [ProtoMember(5)]
        public int LastCreatedDiagramSizeId = 7;

        /// <summary>
        /// These lists start empty on a plain new object. Only loading or Default fills them.
        /// </summary>
        [ProtoMember(6)]
        public List<ColorRange> RaiseColorRanges = new List<ColorRange>();
        [ProtoMember(7)]
        public List<ColorRange> CallColorRanges = new List<ColorRange>();

        [ProtoMember(8)]
        public bool DoNotDisplaySecondDiagramAtAll;
        [ProtoMember(9)]
        public bool DisplaySecondDiagramSeparateInStatsPopup;
        [ProtoMember(10)]
        public bool DoNotDisplaySecondDiagramInMainPopup;
        [ProtoMember(11)]
        public bool DoNotDisplayDoubleDiagramInHUD;

        [ProtoMember(12)]
        public List<PreflopRangeGroup> ActionProfitRanges = new List<PreflopRangeGroup>();

        /// <summary>
        /// IsRequired makes protobuf-net write the value even when false. Otherwise a saved false
        /// would be skipped and would reload as the initializer's true.
        /// </summary>
        [ProtoMember(13, IsRequired = true)]
        public bool DisplayAlternativeRangeInHUD = true;
        [ProtoMember(14, IsRequired = true)]
        public bool DisplayAlternativeRangeInPopups = true;
        [ProtoMember(15, IsRequired = true)]
        public bool DisplayAlternativeRangeInStatInfo = true;
        [ProtoMember(16)]
        public bool SeparateAlternativeRangeInStatInfo;

        [ProtoMember(17)]
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch;
        [ProtoMember(18)]
        public bool ExcludeIfFacedRaiseOrBetInHudPopups;
        public ConfigPreflopDiagram() : base(new SaveLoadObjectProto(), Directories.Config + "\\" + "PreflopDiagram" + ".cg2")
        {
        }

        /// <summary>
        /// The local variable instance hides the static field, so Default never changes or replaces
        /// Instance.
        /// </summary>
        public ConfigPreflopDiagram Default()
        {
            var instance = new ConfigPreflopDiagram();
            // The bands chain: each band's second value is the next band's first, running 0, 0.1,
            // 0.3, 0.75, 2, 5 up to positive infinity, so the bands cover that whole span without
            // gaps.
            instance.RaiseColorRanges = new List<ColorRange>()
            {
                new ColorRange(0d, 0.1, "#FF024A02"),
                new ColorRange(0.1, 0.3, "#FF167303"),
                new ColorRange(0.3, 0.75, "#FF04BD05"),
                new ColorRange(0.75, 2d, "#FF07F717"),
                new ColorRange(2, 5, "#FF8FED06"),
                new ColorRange(5, double.PositiveInfinity, "#FFD9F706"),
            };

            // Call bands use the same boundaries as the raise bands, with their own colors.
            instance.CallColorRanges = new List<ColorRange>()
            {
                new ColorRange(0d, 0.1, "#FF022E54"),
                new ColorRange(0.1, 0.3, "#FF033685"),
                new ColorRange(0.3, 0.75, "#FF0555B2"),
                new ColorRange(0.75, 2d, "#FF0592F2"),
                new ColorRange(2, 5, "#FF09D1FF"),
                new ColorRange(5, double.PositiveInfinity, "#FF02F5EA"),
            };

            // Each group pairs a label with a comma-separated list of hands: two same ranks for a
            // pair, an s suffix for suited and an o suffix for offsuit.
            instance.ActionProfitRanges = new List<PreflopRangeGroup>()
            {
                new PreflopRangeGroup("Premium AQ+,JJ+", "AA,AKs,AQs,AKo,KK,AQo,QQ,JJ"),


                new PreflopRangeGroup("Top QJ+,88+", "AA,AKs,AQs,AJs,AKo,KK,KQs,KJs,AQo,KQo,QQ,QJs,AJo,KJo,QJo,JJ,TT,99,88"),
                new PreflopRangeGroup("Strong Suited Connectors", "KTs,QJs,QTs,Q9s,JTs,J9s,T9s,T8s,98s,87s,76s,65s,54s"),
                new PreflopRangeGroup("Weak Suited Connectors", "Q8s,J8s,T7s,97s,96s,86s,85s,75s,65s,64s,54s,53s,43s,42s,32s,74s"),
                new PreflopRangeGroup("Offsuited Connectors", "KTo,QTo,JTo,Q9o,J9o,T9o,J8o,T8o,98o,87o"),
                new PreflopRangeGroup("Small Pocket Pairs", "77,66,55,44,33,22"),
                new PreflopRangeGroup("K8-K9, A8-AT", "A8s,A9s,ATs,ATo,A9o,A8o,K9s,K9o,K8s,K9s"),
                new PreflopRangeGroup("Suited Weak Aces", "A7s,A6s,A5s,A4s,A3s,A2s"),
                new PreflopRangeGroup("Offsuited Weak Aces", "A7o,A6o,A5o,A4o,A3o,A2o"),
                new PreflopRangeGroup("Suited Trash", "K7s,K6s,K5s,K4s,K3s,K2s,Q7s,Q6s,Q5s,Q4s,Q3s,Q2s,J7s,J6s,J5s,J4s,J3s,J2s,T6s,T5s,T4s,T3s,T2s,95s,94s,93s,92s,84s,83s,82s,74s,73s,72s,63s,62s,52s"),
                new PreflopRangeGroup("Offsuited Trash", "K7o,Q7o,J7o,T7o,97o,87o,K6o,Q6o,J6o,T6o,96o,86o,76o,K5o,Q5o,J5o,T5o,95o,85o,75o,65o,K4o,Q4o,J4o,T4o,94o,84o,74o,64o,54o,K3o,Q3o,J3o,T3o,93o,83o,73o,63o,53o,43o,K2o,Q2o,J2o,T2o,92o,82o,72o,62o,52o,42o,32o"),

            };
            return instance;
        }

        /// <summary>
        /// This field is static and has no ProtoMember, so it is shared by every instance and never
        /// saved.
        /// </summary>
        public static Brush RestrictedDiagramTextForegound = Brushes.White;
        /// <summary>
        /// This static list is built separately from the one Default writes into
        /// ActionProfitRanges. Its Offsuited Connectors hands differ from Default's, so code
        /// reading this list and code reading ActionProfitRanges can see different groups.
        /// </summary>
        public static List<PreflopRangeGroup> PreflopRangeGroups = new List<PreflopRangeGroup>()
        {
            new PreflopRangeGroup("Premium AQ+,JJ+", "AA,AKs,AQs,AKo,KK,AQo,QQ,JJ"),


            new PreflopRangeGroup("Top QJ+,88+", "AA,AKs,AQs,AJs,AKo,KK,KQs,KJs,AQo,KQo,QQ,QJs,AJo,KJo,QJo,JJ,TT,99,88"),
            new PreflopRangeGroup("Strong Suited Connectors", "KTs,QJs,QTs,Q9s,JTs,J9s,T9s,T8s,98s,87s,76s,65s,54s"),
            new PreflopRangeGroup("Weak Suited Connectors", "Q8s,J8s,T7s,97s,96s,86s,85s,75s,65s,64s,54s,53s,43s,42s,32s,74s"),
            new PreflopRangeGroup("Offsuited Connectors", "KTo,QTo,JTo,Q9o,J9o,T9o,K8o,Q8o,J8o,T8o,98o"),
            new PreflopRangeGroup("Small Pocket Pairs", "77,66,55,44,33,22"),
            new PreflopRangeGroup("K8-K9, A8-AT", "A8s,A9s,ATs,ATo,A9o,A8o,K9s,K9o,K8s,K9s"),
            new PreflopRangeGroup("Suited Weak Aces", "A7s,A6s,A5s,A4s,A3s,A2s"),
            new PreflopRangeGroup("Offsuited Weak Aces", "A7o,A6o,A5o,A4o,A3o,A2o"),
            new PreflopRangeGroup("Suited Trash", "K7s,K6s,K5s,K4s,K3s,K2s,Q7s,Q6s,Q5s,Q4s,Q3s,Q2s,J7s,J6s,J5s,J4s,J3s,J2s,T6s,T5s,T4s,T3s,T2s,95s,94s,93s,92s,84s,83s,82s,74s,73s,72s,63s,62s,52s"),
            new PreflopRangeGroup("Offsuited Trash", "K7o,Q7o,J7o,T7o,97o,87o,K6o,Q6o,J6o,T6o,96o,86o,76o,K5o,Q5o,J5o,T5o,95o,85o,75o,65o,K4o,Q4o,J4o,T4o,94o,84o,74o,64o,54o,K3o,Q3o,J3o,T3o,93o,83o,73o,63o,53o,43o,K2o,Q2o,J2o,T2o,92o,82o,72o,62o,52o,42o,32o"),
        };
    }
}
