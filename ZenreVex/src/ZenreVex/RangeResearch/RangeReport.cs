/*
 * Holds ProtoBuf-serialized range report settings. The player restrictions are color marker, fish
 * and reg flags, base-stat ranges, statistical expression and alias. What gets calculated comes
 * from an optional custom filter or custom popup. StatsToCalculate yields the custom filter first
 * and then the popup's filters, and the derived flags depend on which of the two is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.RangeResearch
{
    [ProtoContract]
    public class RangeReport : MultiEntity
    {

        /// <summary>
        /// True only when no player restriction is set: an empty marker id, both flags off, default
        /// stat ranges, no expression filters and alias 0. Room and GameTypeOptionId are not
        /// checked.
        /// </summary>
        public bool HitsAllPlayers()
        {
            return ColorMarkerId == Guid.Empty && !IsFish && !IsReg && BaseStatsRange.IsDefault() &&
                   Expression.FiltersIds.Count == 0 && AliasId == 0;
        }

        [ProtoMember(1)] public int GameTypeOptionId;
        [ProtoMember(2)] public Guid ColorMarkerId;
        [ProtoMember(3)] public bool IsFish;
        [ProtoMember(4)] public bool IsReg;
        [ProtoMember(5)] public BaseStatsRange BaseStatsRange = new BaseStatsRange();
        [ProtoMember(6)] public StatisticalExpression Expression = new StatisticalExpression();
        [ProtoMember(7)] public Rooms? Room;
        [ProtoMember(8)] public int PopupProfileId;
        [ProtoMember(9)] public int AliasId;
        [ProtoMember(10)] public Filter CustomFilter;
        [ProtoMember(11)] public Popup CustomPopup;

        public bool IsCustomFilterReport => CustomFilter != null;
        public bool IsCustomPopupReport => CustomPopup != null;
        /// <summary>
        /// True only when neither a custom filter nor a custom popup is set.
        /// </summary>
        public bool RequiresBuiltStatsInDb => !IsCustomFilterReport && !IsCustomPopupReport;

        /// <summary>
        /// The iterator is lazy and Any stops at the first item, so when CustomFilter is set the
        /// popup lookup never runs.
        /// </summary>
        public bool HasStatsToCalculate => StatsToCalculate.Any();

        public IEnumerable<Filter> StatsToCalculate
        {
            get
            {
                if (CustomFilter != null)
                {
                    yield return CustomFilter;
                }
                if (CustomPopup != null)
                {
                    // Ids are de-duplicated before lookup, and ids whose FindEntity result is null
                    // are dropped by NotNull. A new empty set is passed on every enumeration.
                    var filters = CustomPopup.GetFiltersToImport(new HashSet<int>()).Distinct().Select(x => x.FindEntity<Filter>()).NotNull();
                    foreach (var filter in filters)
                    {
                        yield return filter;
                    }
                }
            }
        }
    }
}
