using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Copies the hand history text to the clipboard.
    /// </summary>
    public class HandPlotCopyButton : Button
    {
        public HandPlotCopyButton(HandPlotInfo hand)
        {
            Content = "Copy";
            Padding = new Thickness(10, 4, 10, 4);
            Click += (s, e) => Clipboard.SetText(hand.HandHistory ?? "");
        }
    }
}
