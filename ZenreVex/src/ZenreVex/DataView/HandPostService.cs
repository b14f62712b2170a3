/*
 * Posts a hand history as form data to the configured share address and returns the absolute URI
 * from the response's request message, not the response body.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
	public class HandPostService
	{
		public static async Task<string> Post(string handHistory)
		{
			var client = new HttpClient();
			var values = new Dictionary<string, string>
			{
				 { "HandHistory", handHistory },
				 { "PostHandSource", "1" }
			};

			var content = new FormUrlEncodedContent(values);

			var response = await client.PostAsync(ConfigHandPlot.I.HandShareUrl, content);

			var responseString = response.RequestMessage.RequestUri.AbsoluteUri;

			return responseString;
		}
	}
}
