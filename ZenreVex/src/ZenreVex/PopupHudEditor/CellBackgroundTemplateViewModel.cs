/*
 * Edits a cell background template, supplying the base template view model with a factory that
 * wraps each CellBackground in its view model.
 */
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class CellBackgroundTemplateViewModel : TemplateViewModel<CellBackground, CellBackgroundViewModel>
    {
        public CellBackgroundTemplateViewModel(Template<CellBackground> model)
            : base(model, h => new CellBackgroundViewModel(h)) { }
    }
}
