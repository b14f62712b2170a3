using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The window type of the filters editor; the main window asks before closing while an editor
    /// window is open.
    /// </summary>
    public class FilterEditorWindow : MultiEntityEditorWindow<Filter>
    {
    }
}
