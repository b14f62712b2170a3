namespace ZenreVex.NewsFeed
{
    /// <summary>
    /// The news panel of the main window; its DataContext is a NewsFeedViewModel.
    /// </summary>
    public partial class NewsFeedView
    {
        public NewsFeedView()
        {
            InitializeComponent();
        }
    }
}
