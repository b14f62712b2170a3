/*
 * Shows a dialog for a list of int filters and returns a MassCloneDialogResult.
 */
using System.Collections.Generic;

namespace ZenreVex.PopupHudEditor
{
    public interface IMassCloneDialogService
    {
        MassCloneDialogResult ShowDialog(List<int> filters);
    }
}
