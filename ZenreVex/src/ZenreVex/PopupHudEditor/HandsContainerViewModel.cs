/*
 * Filter-carrying view model for a hands container that adds nothing to FilterContainerViewModel.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class HandsContainerViewModel : FilterContainerViewModel<HandsContainer>
    {
        public HandsContainerViewModel(HandsContainer model, UndoRedoManager undoRedoManager, object parent = null) : base(model, undoRedoManager, parent)
        {
        }
    }
}
