/*
 * Exposes a settable display-options view model typed from the popup HUD editor namespace.
 */
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    public interface IHasDisplayOptionsViewModel
    {
        DisplayOptionsViewModel DisplayOptions { get; set; }
    }
}
