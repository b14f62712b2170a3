/*
 * Places one preflop facing-action situation on a grid of up to four rows and three columns. The
 * constructor fixes the row and column once from the enum value, and Action and IsSelected are
 * kept as given for the view to bind.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PreflopActionFacingViewModel
    {
        public PreflopActionFacingViewModel(PreflopActionFacing action, bool isSelected)
        {
            Action = action;
            IsSelected = isSelected;

            // Row 0 holds unopened and limped pots, and row 1 one or two raises and a raise with
            // one call. Row 2 holds a raise with several calls, blind posters out of queue and
            // folds to the big blind, and row 3 only the fold to a straddle.
            switch (action)
            {
                // Other and unlisted values keep the default row 0, column 0, the same cell as
                // Unopened.
                case PreflopActionFacing.Unopened:
                    this.GridRow = 0;
                    this.GridColumn = 0;
                    break;
                case PreflopActionFacing.OneLimper:
                    this.GridRow = 0;
                    this.GridColumn = 1;
                    break;
                case PreflopActionFacing.TwoOrMoreLimpers:
                    this.GridRow = 0;
                    this.GridColumn = 2;
                    break;
                // The cases are not listed in grid order, and this one sits at row 2, column 1,
                // between RaiseAndTwoOrMoreCalls at column 0 and AllFoldedToBB at column 2.
                case PreflopActionFacing.BlindPostersOutOfQueue:
                    this.GridRow = 2;
                    this.GridColumn = 1;
                    break;
                case PreflopActionFacing.OneRaise:
                    this.GridRow = 1;
                    this.GridColumn = 0;
                    break;
                case PreflopActionFacing.TwoRaises:
                    this.GridRow = 1;
                    this.GridColumn = 1;
                    break;
                case PreflopActionFacing.RaiseAndOneCall:
                    this.GridRow = 1;
                    this.GridColumn = 2;
                    break;
                case PreflopActionFacing.RaiseAndTwoOrMoreCalls:
                    this.GridRow = 2;
                    this.GridColumn = 0;
                    break;
                case PreflopActionFacing.AllFoldedToBB:
                    this.GridRow = 2;
                    this.GridColumn = 2;
                    break;
                // This is the only value placed in row 3, so that row has one filled cell.
                case PreflopActionFacing.AllFoldedToStraddle:
                    this.GridRow = 3;
                    this.GridColumn = 0;
                    break;
                case PreflopActionFacing.Other:
                    break;
                default:
                    break;
            }
        }

        public PreflopActionFacing Action { get; set; }
        public bool IsSelected { get; set; }
        public int GridRow { get; set; }
        public int GridColumn { get; set; }
    }
}
