/*
 * Fetches a JSON news feed over HTTP from a configured address, filtered by the configured
 * language sent as an integer query parameter, and deserializes it.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Common;
using ZenreVex.Config;

namespace ZenreVex.NewsFeed
{
	public class NewsFeedService
	{
		/// <summary>
		/// Built once when the class is first used, so later changes to the URL or language
		/// settings do not reach this value.
		/// </summary>
		private static string url = $"{ConfigNewsFeed.Instance.Url}?language={(int)ConfigLanguage.Instance.Language}";

		public async Task<ZenreVex.NewsFeed.NewsFeed> DownloadAsync()
		{
			var httpClient = new HttpClient();
			var newsFeedRaw = await httpClient.GetStringAsync(url);
			var newsFeed = JsonHelper.Deserialize<ZenreVex.NewsFeed.NewsFeed>(newsFeedRaw);
			return newsFeed;
		}
	}
}
