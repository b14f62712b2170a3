/*
 * Edits a font template, giving the base template view model a factory that wraps each FontOptions
 * in a FontOptionsViewModel.
 */
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class FontTemplateViewModel : TemplateViewModel<FontOptions, FontOptionsViewModel>
    {
        public FontTemplateViewModel(Template<FontOptions> model) : base(model, h => new FontOptionsViewModel(h)) 
        {
        }
    }
}
