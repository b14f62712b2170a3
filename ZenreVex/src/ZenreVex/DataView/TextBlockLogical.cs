using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A logical TextBlock showing Text in FontOptions.
    /// </summary>
    public class TextBlockLogical : FrameworkElementLogical
    {
        public string Text;
        public FontOptions FontOptions = FontOptions.Default;

        public TextBlockLogical()
        {
        }

        public TextBlockLogical(string text, FontOptions fontOptions)
        {
            Text = text;
            FontOptions = fontOptions;
        }

        public override FrameworkElement GetRootView()
        {
            return UpdateRootView(new TextBlock());
        }

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            var textBlock = (TextBlock)rootView;
            textBlock.Text = Text;
            textBlock.WithFontOptions(FontOptions);
            return SetProperties(textBlock);
        }

        public override string ToString() => Text;
    }
}
