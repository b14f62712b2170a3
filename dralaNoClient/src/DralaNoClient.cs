/*
 * Sends client messages to remote HTTP functions as protobuf-serialized POST bodies. Public
 * extension methods on TelvarelClient wrap the client in a request object and pass it to Post,
 * which decodes the response into an answer type, or to Send, which ignores the response. Both use
 * one shared HttpClient and build the URL from ServerUrl and the function name.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using dralaNo.Common;
using ProtoBuf;

namespace dralaNo.Client
{
    public static class DralaNoClient
    {
        /// <summary>
        /// Every request reads this through GetFunctionUrl, so changing it affects all later calls.
        /// </summary>
        public static string ServerUrl = "https://functions.example/api";
        /// <summary>
        /// 5*60 seconds is five minutes.
        /// </summary>
        public static TimeSpan PingInterval = TimeSpan.FromSeconds(5*60);
        
        private static readonly HttpClient _httpClient;

        /// <summary>
        /// Sets the process-wide SecurityProtocol once, before this class sends its first request.
        /// </summary>
        static DralaNoClient()
        {
            _httpClient = new HttpClient();
            ServicePointManager.SecurityProtocol =
                SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// For "Ping" this yields ServerUrl + "/Ping?code=" followed by the fixed key text.
        /// </summary>
        private static string GetFunctionUrl(this string function)
        {
            return ServerUrl + "/" + function + "?code=<FUNCTION_KEY>";
        }

        /// <summary>
        /// The result is the IsRegistered flag of the decoded RegisterAnswer.
        /// </summary>
        public static async Task<bool> Register(this TelvarelClient client)
        {
            var response = await Post<RegisterAnswer>(new RegisterRequest(client), "Register");
            return response.IsRegistered;
        }

        public static async Task Logout(this TelvarelClient client)
        {
            await Send(new LogoutMessage(client), "Logout");
        }
        
        public static async Task<PingAnswer> Ping(this TelvarelClient client)
        {
            return await Post<PingAnswer>(new PingRequest(client), "Ping");
        }

        public static async Task<LoginAnswer> Login(this TelvarelClient client)
        {
            return await Post<LoginAnswer>(new LoginRequest(client), "Login");
        }
        
        public static async Task NotifyAsiaUsage(this TelvarelClient client)
        {
            await Send(new AsiaUsagePost(client), "AsiaUsage");
        }

        /// <summary>
        /// Reads the response stream and decodes it with protobuf-net as TAnswer.
        /// </summary>
        private static async Task<TAnswer> Post<TAnswer>(this object body, string function)
        {
            var bytes = GetProtoBytes(body);
            var response = await _httpClient.PostAsync(function.GetFunctionUrl(), new ByteArrayContent(bytes));
            var stream = await response.Content.ReadAsStreamAsync();
            return Serializer.Deserialize<TAnswer>(stream);
        }

        /// <summary>
        /// Unlike Post, this rejects a null body up front and awaits only the POST, not the reply
        /// content.
        /// </summary>
        public static async Task Send<T>(this T body, string function)
        {
            if (body == null)
                throw new ArgumentNullException(nameof(body));
            var bytes = GetProtoBytes(body);
            await _httpClient.PostAsync(function.GetFunctionUrl(), new ByteArrayContent(bytes));
        }

        /// <summary>
        /// ToArray copies the serialized bytes out of the memory stream.
        /// </summary>
        private static byte[] GetProtoBytes(this object obj)
        {
            var answerMemory = new MemoryStream();
            Serializer.Serialize(answerMemory, obj);
            return answerMemory.ToArray();
        }
    }
}
