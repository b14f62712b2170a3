/*
 * Produces a ViewModelBase from a dialog result, an untyped parent object and a MassCloneHelper.
 */
using Common;

namespace ZenreVex.PopupHudEditor
{
    public interface IMassCloneable
    {
        ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper);
    }
}
