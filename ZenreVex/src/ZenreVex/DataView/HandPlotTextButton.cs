using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Replayer;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Shows the hand history text in the hand history window.
    /// </summary>
    public class HandPlotTextButton : Button
    {
        public HandPlotTextButton(HandPlotInfo hand)
        {
            Content = "Text";
            Padding = new Thickness(10, 4, 10, 4);
            Click += (s, e) => Workflow.GetOrThrow<IShowHandHistoryService>().ShowHandHistory(hand.HandHistory, true);
        }
    }
}
