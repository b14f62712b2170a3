/*
 * A MaterialWindow whose layout, including a GridSplitter wired to the two drag handlers, is
 * defined in its paired XAML.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using MaterialBrataRo;

namespace ZenreVex.RangeResearch
{
    public partial class RangeResearchWindowDark : MaterialWindow
    {
        public RangeResearchWindowDark()
        {
            // Must run first, since it loads the XAML that creates the named elements and connects
            // the splitter events.
            InitializeComponent();
        }

        // GridSplitter события
        private void GridSplitter_DragDelta(object sender, DragDeltaEventArgs e)
        {
        }

        private void GridSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
        }
    }
}
