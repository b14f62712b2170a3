/*
 * Chooses the data template for a template view model by checking for the font, border and cell
 * background types, in that order. The is checks also match subclasses, so a FontTemplateViewModel
 * gets FontpOptionsTemplate.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public class TemplatesDataTepmlateSelector : DataTemplateSelector
    {
        public DataTemplate FontpOptionsTemplate { get; set; }

        public DataTemplate BorderOptionsTemplate { get; set; }

        public DataTemplate CellBackgroundTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is TemplateViewModel<FontOptions, FontOptionsViewModel>)
                return FontpOptionsTemplate;

            if (item is TemplateViewModel<BorderOptions, BorderOptionsViewModel>)
                return BorderOptionsTemplate;

            if (item is TemplateViewModel<CellBackground, CellBackgroundViewModel>)
                return CellBackgroundTemplate;

            // Any other item falls back to the base selector, which returns null.
            return base.SelectTemplate(item, container);
        }
    }
}
