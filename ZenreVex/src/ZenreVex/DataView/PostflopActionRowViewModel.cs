/*
 * Wraps one postflop action-row enum value for a filter grid. The first letter of the enum name
 * picks the grid column and the numeric value picks the row. ActionRowsHelper turns the same name
 * into readable action text and per-action view models, which are rebuilt on every property read.
 */
using Common;
using ZenreVex.Poker;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView
{
    public class PostflopActionRowViewModel : IFilterActionRowViewModel
    {
        public PostflopActionRowViewModel(PostflopActionRows row, bool isSelected)
        {
            Row = row;
            IsSelected = isSelected;

            var rowStr = row.ToString();
            // F and B share column 0, and a name starting with any other unlisted letter also
            // stays in column 0, the int default.
            if (rowStr.StartsWith("F") ||
                rowStr.StartsWith("B"))
            {
                this.GridColumn = 0;
            }
            else if (rowStr.StartsWith("X"))
            {
                this.GridColumn = 1;
            }
            else if (rowStr.StartsWith("C"))
            {
                this.GridColumn = 2;
            }
            else if (rowStr.StartsWith("R"))
            {
                this.GridColumn = 3;
            }

            // Values 1 to 11 map straight to rows 0 to 10, and later values wrap every ten, so 12
            // gives row 0 and 25 gives (25 - 12) % 10 = 3.
            if ((int)row <= 11)
            {
                this.GridRow = (int)row - 1;
            }
            else
            {
                this.GridRow = ((int) row - 12) % 10;
            }

        }

        public PostflopActionRows Row { get; set; }
        public int GridRow { get; set; }
        public int GridColumn { get; set; }
        public bool IsSelected { get; set; }

        public override string ToString() => ActionRowsHelper.ActionStampToFullActionsString(Row.ToString());

        public List<string> Actions => new List<string>(ToString().Split(' '));

        public List<ReportFilterActionViewModel> ActionViewModels
        {
            get
            {
                var list = ActionRowsHelper
                    .ActionStampToActionTypes(Row.ToString())
                    .Select(h => new ReportFilterActionViewModel { ActionType = h})
                    .ToList();

                // Only the final action is flagged, and this relies on the stamp giving at least
                // one action, since an empty list makes the index -1 and throws.
                list[list.Count - 1].IsLastAction = true;

                return list;
            }
        }

        public string ContentTextBlock => Actions.AggregateToStr(" | ");
    }

    public class ReportFilterActionViewModel 
    {
        public bool IsLastAction { get; set; }

        public ActionTypes ActionType { get; set; }
    }
}
