/*
 * A HUD stat cell for one player that refreshes when stack data changes. It subscribes in the
 * constructor, and each change rebuilds Data from the new PlayerState and reruns the base Update.
 * RequiresUpdate is set only when the displayed text actually changed. The value read is the
 * player's showdownWinnings, floored at 0, and it shows "--" when there is no player.
 */
using System;
using System.Globalization;
using Common;
using dalbeRel;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
    public class StacksizeViewLogical : SystemStatViewLogical
    {
        private readonly SystemStatCellContent _statCellContent;
        private readonly ViewState _context;

        public StacksizeViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, ViewState context)
            : base(statCellContent, data, context)
        {
            _statCellContent = statCellContent;
            _context = context;

            // If the context has no StacksizeChanged aggregator, nothing subscribes and the cell
            // keeps its initial value.
            context.StacksizeChanged?.Subscribe(data.Player, OnDataChanged);
        }

        private void OnDataChanged(PlayerState playerInHand)
        {
            // Only PlayerAliasKey carries over; other fields of the previous Data, such as
            // GameTypeStatData, are not copied into the new instance.
            Data = new StatisticsViewData
            {
                PlayerInHand = playerInHand,
                PlayerAliasKey = Data.PlayerAliasKey
            };

            // The old text is captured before Update replaces it, so the comparison below detects
            // a visible change.
            string statValue = StatValueString;
            Update(_statCellContent, Data, _context);

            RequiresUpdate = statValue != StatValueString;
        }

        public override double? GetValue(StatisticsViewData data, ViewState context)
        {
            if (data.PlayerInHand == null)
                return null;

            return Math.Max(0, data.PlayerInHand.showdownWinnings);
        }

        public override string GetStatValueString(StatisticsViewData data, ViewState context)
        {
            double? value = GetValue(data, context);

            if (!value.HasValue)
                return "--";

            value = Math.Max(0, value.Value);

            // Values above 10 are shown with no decimals, and values of 10 or less with one
            // decimal, so 12.6 shows as a whole number and 4.56 with one decimal place.
            return (value.Value > 10 ? value.Value.Rounded(0) : value.Value.Rounded(1))
                .ToString(CultureInfo.InvariantCulture);
        }

        public override string StatName => "Stack size in big blinds";
    }
}
