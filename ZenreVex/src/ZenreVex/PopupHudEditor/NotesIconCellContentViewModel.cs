/*
 * View model for a notes icon cell that holds no state: SetModel ignores the model and GetModel
 * returns the given model unchanged.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class NotesIconCellContentViewModel : ViewModelBase<NotesIconCellContent>
    {
        public NotesIconCellContentViewModel(NotesIconCellContent model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(NotesIconCellContent model)
        {
        }

        public override NotesIconCellContent GetModel(NotesIconCellContent model)
        {
            return model;
        }
    }
}
