using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The editor of one filter; its DataContext is a FilterViewModel.
    /// </summary>
    public partial class FilterView : UserControl
    {
        public FilterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tests a copy of the filter as edited, so the stored filter is left as it is.
        /// </summary>
        private void TestButton_Click(object sender, RoutedEventArgs e)
        {
            var filterViewModel = (FilterViewModel)DataContext;
            TestFilterSevice.ShowTest(filterViewModel.GetModel(filterViewModel.Model.CloneByProto()));
        }
    }
}
