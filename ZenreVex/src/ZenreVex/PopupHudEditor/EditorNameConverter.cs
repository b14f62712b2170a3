/*
 * Turns an editor view model into its localized display name for XAML bindings.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.Properties;


namespace ZenreVex.PopupHudEditor
{
    public class EditorNameConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is PopupEditorViewModel || value is CustomPopupEditorViewModel)
            {
                return Properties.PopupHudEditor.PopupEditor;
            }
            if (value is HudEditorViewModel)
            {
                return Properties.PopupHudEditor.HudEditor;
            }
            if (value == null)
            {
                return null;
            }
            // Null maps to null, and any other type throws, so a new editor type needs its own
            // branch here.
            throw new NotImplementedException();
        }
    }
}
