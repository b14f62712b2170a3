/*
 * Stat cell view model for expression stats. It keeps the displayed name current by listening to
 * saved-expression-stat events and copying the name over whenever the saved stat's id matches this
 * cell's EntityId.
 */
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class ExpressionStatCellContentViewModel : StatCellContentViewModel<ExpressionStat>
    {
        public ExpressionStatCellContentViewModel(StatCellContent<ExpressionStat> model, UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<ExpressionStat>>().Subscribe(UpdateName);
        }

        void UpdateName(ExpressionStat data)
        {
            if (data.Id == this.EntityId)
            {
                Name = data.Name;
            }
        }
    }
}
