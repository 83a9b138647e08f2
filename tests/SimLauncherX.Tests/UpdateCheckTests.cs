using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Common;
using Xunit;

namespace SimLauncherX.Tests
{
    public class UpdateCheckTests
    {
        /// <summary>
        /// The version address (a setting; here a listener on this machine) answers with a line
        /// of text; only a later version counts as an update, compared field by field.
        /// </summary>
        [Fact]
        public async Task LatestVersionIsReadAndComparedFieldByField()
        {
            var port = FreePort();
            var prefix = string.Format("http://localhost:{0}/", port);
            using (var listener = new HttpListener())
            using (var client = new HttpClient())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();

                var latest = await Serve(listener, "2.10.0.3\r\n", () => UpdateCheck.GetLatestVersionAsync(client, prefix + "version"));
                Assert.Equal(new Version(2, 10, 0, 3), latest);
                Assert.True(UpdateCheck.IsNewer(new Version(2, 9, 9, 9), latest));
                Assert.False(UpdateCheck.IsNewer(new Version(2, 10, 0, 3), latest));
                Assert.False(UpdateCheck.IsNewer(new Version(2, 11), latest));

                // An empty answer is a failed check, not a version.
                Assert.Null(await Serve(listener, " ", () => UpdateCheck.GetLatestVersionAsync(client, prefix + "version")));
            }
        }

        private static async Task<Version> Serve(HttpListener listener, string answer, Func<Task<Version>> check)
        {
            var request = check();
            var context = await listener.GetContextAsync();
            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            return await request;
        }

        private static int FreePort()
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }
    }
}
