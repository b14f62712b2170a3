using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The toggle between the basic hand chart and the view with notes; its header is marked
    /// when the hand has notes or labels.
    /// </summary>
    public class HandPlotViewExpander : Expander
    {
        public static readonly DependencyProperty HasNotesProperty =
            DependencyProperty.Register(nameof(HasNotes), typeof(bool), typeof(HandPlotViewExpander),
                new PropertyMetadata(false, (d, e) => ((HandPlotViewExpander)d).UpdateHeader()));

        public HandPlotViewExpander()
        {
            Foreground = "white".ToBrush();
            ExpandDirection = ExpandDirection.Left;
            UpdateHeader();
        }

        public bool HasNotes
        {
            get => (bool)GetValue(HasNotesProperty);
            set => SetValue(HasNotesProperty, value);
        }

        private void UpdateHeader()
        {
            Header = HasNotes ? HandPlot.PribeVexs + " •" : HandPlot.PribeVexs;
        }
    }
}
