/*
 * Edits a border template: the base template view model gets a factory that wraps each
 * BorderOptions in a BorderOptionsViewModel.
 */
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class BorderTemplateViewModel : TemplateViewModel<BorderOptions, BorderOptionsViewModel>
    {
        public BorderTemplateViewModel(Template<BorderOptions> model) : base(model, h => new BorderOptionsViewModel(h))
        {
        }
    }
}
