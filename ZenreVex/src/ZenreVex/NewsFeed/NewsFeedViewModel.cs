using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.NewsFeed
{
    /// <summary>
    /// The news panel of the main window: the news of the server, newest first, and how many of
    /// them the user has not seen yet (ids above ConfigNewsFeed.LastViewedNewsId). The feed is
    /// loaded when the main window opens and reloaded every hour until disposed.
    /// </summary>
    public class NewsFeedViewModel : ObservableObject, IDisposable
    {
        private static readonly TimeSpan ReloadInterval = TimeSpan.FromHours(1);

        private readonly NewsFeedService service = new NewsFeedService();
        private Timer reloadTimer;
        private List<News> news = new List<News>();
        private int unviewedCount;

        public NewsFeedViewModel()
        {
            MarkAsViewedCommand = new RelayCommand(MarkAsViewed);
        }

        public List<News> News { get => news; private set { news = value; RaisePropertyChanged(nameof(News)); } }

        public int UnviewedCount { get => unviewedCount; private set { unviewedCount = value; RaisePropertyChanged(nameof(UnviewedCount)); RaisePropertyChanged(nameof(HasUnviewed)); } }

        public bool HasUnviewed => UnviewedCount > 0;

        public ICommand MarkAsViewedCommand { get; }

        /// <summary>
        /// A server that can't be reached leaves the news as they were; the failure is logged.
        /// </summary>
        public async Task LoadAsync()
        {
            try
            {
                NewsFeed feed = await service.DownloadAsync();
                News = (feed?.News ?? new List<News>()).OrderByDescending(n => n.Date).ToList();
                UnviewedCount = News.Count(n => n.Id > ConfigNewsFeed.Instance.LastViewedNewsId);
            }
            catch (Exception e)
            {
                LogSessions.Main.LogException("Failed to load news feed", e);
            }

            if (reloadTimer == null)
                reloadTimer = new Timer(_ => LoadAsync(), null, ReloadInterval, ReloadInterval);
        }

        private void MarkAsViewed()
        {
            if (News.Count == 0)
                return;

            ConfigNewsFeed.Instance.LastViewedNewsId = News.Max(n => n.Id);
            ConfigNewsFeed.Instance.Save();
            UnviewedCount = 0;
        }

        public void Dispose()
        {
            reloadTimer?.Dispose();
        }
    }
}
