using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A section of a stat popup. A locked section shows a note in place of its content, which its
    /// owner then does not build.
    /// </summary>
    public class EdgeBorder : ContentControl
    {
        private bool _isLocked;

        public EdgeBorder()
        {
            Margin = new Thickness(0, 8, 0, 0);
        }

        public bool IsLocked
        {
            get => _isLocked;
            set
            {
                _isLocked = value;
                if (value)
                    Content = new TextBlock { Text = "Not available with the current licence", Foreground = "#7F7F7F".ToBrush(), Margin = new Thickness(0, 4, 0, 0) };
            }
        }
    }
}
