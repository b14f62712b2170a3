using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The two boards of a hand run twice: the first run and the second run, each after the
    /// common board.
    /// </summary>
    public class HandPlotRunItTwiceView : Grid
    {
        private readonly RunItTwiceHandPlotInfo info;

        public HandPlotRunItTwiceView(RunItTwiceHandPlotInfo info)
        {
            this.info = info;
            Margin = new System.Windows.Thickness(20, 10, 20, 10);
        }

        public void Populate()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            this.AddColumn(System.Windows.GridUnitType.Auto).AddColumn(System.Windows.GridUnitType.Star);
            AddRun(HandPlot.FirstRun, info.FirstRunCards);
            AddRun(HandPlot.SecondRun, info.SecondRunCards);
        }

        private void AddRun(string title, string cards)
        {
            this.AddRowAutoHeight();
            var row = RowDefinitions.Count - 1;
            this.AddChild(new TextBlock { Text = title }.WithFontOptions(HandPlotView.TitleFont).AlignLeftCenter(), 0, row).WithMargin(0, 5, 10, 5);
            this.AddChild(HandPlotView.CreateCardsView((info.BaseBoard ?? "") + (cards ?? "")), 1, row).WithMargin(0, 5, 0, 5);
        }
    }
}
