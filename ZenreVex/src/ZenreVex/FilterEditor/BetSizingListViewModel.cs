using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The bet-sizing options of a filter; a new option gets the next free short id, which the
    /// stats use to tell the options apart.
    /// </summary>
    public class BetSizingListViewModel : ListViewModel<BetSizingOption, BetSizingOptionViewModel>
    {
        public BetSizingListViewModel(List<BetSizingOption> model, UndoRedoManager undoRedoManager)
            : base(model, undoRedoManager, option => new BetSizingOptionViewModel(option))
        {
        }

        public override BetSizingOption CreateNewItemModel()
        {
            return new BetSizingOption { IdShort = Items.Select(item => item.Model.IdShort).DefaultIfEmpty(0).Max() + 1 };
        }
    }
}
