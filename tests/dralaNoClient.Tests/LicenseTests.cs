using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using dralaNo.Client;
using dralaNo.Common;
using LicenseServer;
using Xunit;

namespace dralaNoClient.Tests
{
    public class LicenseTests
    {
        private static LicenseServerHost StartServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new LicenseServerHost(port).Start();
            DralaNoClient.ServerUrl = server.ServerUrl;
            return server;
        }

        [Fact]
        public async Task RegisterAndLoginAreRefused()
        {
            using (StartServer())
            {
                var client = new TelvarelClient("user@example.com", "AAAA-BBBB-CCCC-DDDD", "0123456789ABCDEF");

                Assert.False(await client.Register());
                var answer = await client.Login();
                Assert.Empty(answer.Products);
                Assert.Empty(answer.Packs);
            }
        }
    }
}
