/*
 * Wraps one preflop action-row enum value for a two-column filter grid. The column comes from the
 * first letter of its name and the row from its numeric value. ActionRowsHelper builds the
 * readable actions and per-action view models on each property read.
 */
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView
{
    public class PreflopActionRowViewModel : IFilterActionRowViewModel
    {
        public PreflopActionRowViewModel(PreflopActionRows row, bool isSelected)
        {
            Row = row;
            IsSelected = isSelected;

            var rowStr = row.ToString();
            // Names starting with F or R go to column 0, and every other name goes to column 1.
            if (rowStr.StartsWith("F") ||
                rowStr.StartsWith("R"))
            {
                this.GridColumn = 0;
            }
            else
            {
                this.GridColumn = 1;
            }

            // Rows wrap every eleven values, so 1 gives row 0, 11 gives row 10 and 12 gives row 0
            // again.
            this.GridRow = ((int)row - 1) % 11;
        }

        public PreflopActionRows Row { get; set; }
        public int GridRow { get; set; }
        public int GridColumn { get; set; }
        public bool IsSelected { get; set; }
        public List<string> Actions => new List<string>(ToString().Split(' '));

        public override string ToString() => ActionRowsHelper.ActionStampToFullActionsString(Row.ToString());

        public List<ReportFilterActionViewModel> ActionViewModels
        {
            get
            {
                var list = ActionRowsHelper
                    .ActionStampToActionTypes(Row.ToString())
                    .Select(h => new ReportFilterActionViewModel { ActionType = h })
                    .ToList();

                list[list.Count - 1].IsLastAction = true;

                return list;
            }
        }
    }
}
