using System.Collections.Generic;

namespace ZenreVex.NewsFeed
{
    /// <summary>
    /// The news server's answer (JSON): the news items in the requested language.
    /// </summary>
    public class NewsFeed
    {
        public List<News> News { get; set; } = new List<News>();
    }
}
