/*
 * Sends protobuf-encoded requests built from a SerialInfo to named routes on one HTTP endpoint
 * and, for some routes, decodes the protobuf reply. Each public extension method wraps the info in
 * a request object and passes it to Post or PostForResult. Those serialize the object with
 * Serialize and append the route to BaseUrl through BuildUrl. Every call shares the single static
 * HttpClient created in the static constructor.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using D;
using o;
using ProtoBuf;

// ReSharper disable once CheckNamespace
namespace Placeholders
{
	internal static class ApiClient
	{
		public static string BaseUrl = "https://app-server.example/api";

		public static TimeSpan Timeout = TimeSpan.FromSeconds(300.0);

		private static readonly HttpClient Client;

		static ApiClient()
		{
			Client = new HttpClient();
			// Sets the process-wide TLS versions for outgoing connections once, when the class is
			// first used.
			System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls |
															  System.Net.SecurityProtocolType.Tls11 |
															  System.Net.SecurityProtocolType.Tls12;
		}

		private static string BuildUrl(this string route) =>
			BaseUrl + "/" + route + "?code=<FUNCTION_KEY>";

		public static async Task<bool> RegisterUser(this SerialInfo info) =>
			(await PostForResult<RegisterResult>(new RegisterRequest(info), "Register")).A;

		public static async Task Logout(this SerialInfo info) =>
			await Post<LogoutRequest>(new LogoutRequest(info), "Logout");

		public static async Task<PingResult> Ping(this SerialInfo info) =>
			await PostForResult<PingResult>(new PingRequest(info), "Ping");

		public static async Task<LicenseSource> Login(this SerialInfo info) =>
			await PostForResult<LicenseSource>(new SerialInfoContainer(info), "Login");

		public static async Task GetAsiaUsage(this SerialInfo info) =>
			await Post<AsiaUsageRequest>(new AsiaUsageRequest(info), "AsiaUsage");

		private static byte[] Serialize(this object value)
		{
			MemoryStream memoryStream = new MemoryStream();
			Serializer.Serialize(memoryStream, value);
			return memoryStream.ToArray();
		}

		private static async Task Post<T>(T body, string url)
		{
			if (body == null)
			{
				throw new ArgumentNullException("body");
			}

			await Client.PostAsync(url.BuildUrl(), new ByteArrayContent(body.Serialize()));
		}

		/// <summary>
		/// The response stream is deserialized as T without checking the HTTP status code.
		/// </summary>
		private static async Task<T> PostForResult<T>(object body, string url) =>
			Serializer.Deserialize<T>(await (await Client.PostAsync(url.BuildUrl(), new ByteArrayContent(body.Serialize()))).Content
				.ReadAsStreamAsync());
	}
}
