/*
 * Code-behind for a search box control that exposes a Watermark property, defaulting to "Search
 * filters...", and a FocusOnLoad flag. When FocusOnLoad is true, the Loaded handler gives keyboard
 * focus to SearchTextBox.
 */
using Common;
using System.Windows;
using System.Windows.Controls;
using static System.Windows.DependencyProperty;

namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// Interaction logic for SearchBoxView.xaml
    /// </summary>
    public partial class SearchBoxView : UserControl
    {
        #region Dependency Props

        public static readonly DependencyProperty WatermarkProperty = Register(
                nameof(Watermark), typeof(string), typeof(SearchBoxView), new PropertyMetadata("Search filters..."));
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public static readonly DependencyProperty FocusOnLoadProperty = Register(
                nameof(FocusOnLoad), typeof(bool), typeof(SearchBoxView), new PropertyMetadata(false));
        public bool FocusOnLoad
        {
            get => (bool)GetValue(FocusOnLoadProperty);
            set => SetValue(FocusOnLoadProperty, value);
        }

        #endregion

        public SearchBoxView()
        {
            InitializeComponent();

            // FocusOnLoad is read only in this Loaded handler and has no change callback, so it
            // must be set before the control loads; changing it later does nothing.
            Loaded += SearchBoxView_Loaded;
        }

        private void SearchBoxView_Loaded(object sender, RoutedEventArgs e)
        {
            if (FocusOnLoad)
                SearchTextBox.Focus(); // Without invoke. Works.
        }
    }
}
