using NLog;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// SlxServer's client. One request per connection: the message goes out ended by EndOfMessage,
    /// the server answers with its reply ended the same way and closes the connection. A background
    /// probe keeps Connected current, since the server may come up after this client is made.
    /// </summary>
    public class AsynchronousSocketClient : IDisposable
    {
        public const string EndOfMessage = "<EOF>";

        private const int ProbeSeconds = 5;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly string ipAddress;
        private readonly int port;
        private Timer probeTimer;
        private volatile bool connected;

        public AsynchronousSocketClient(string ipAddress, int port)
        {
            this.ipAddress = ipAddress;
            this.port = port;
            this.probeTimer = new Timer(state => Probe(), null, 0, ProbeSeconds * 1000);
        }

        public bool Connected
        {
            get
            {
                return connected;
            }
        }

        /// <summary>
        /// Sends the message and returns the server's reply without the end marker, or an empty
        /// string when the server cannot be reached or does not answer within the given seconds.
        /// </summary>
        public async Task<string> SendString(string message, int seconds)
        {
            return await Exchange(message, seconds) ?? string.Empty;
        }

        private async void Probe()
        {
            await Exchange(null, ProbeSeconds);
        }

        /// <summary>
        /// A null message only connects and closes, which the server ignores. Returns null on any
        /// failure and sets Connected from the outcome.
        /// </summary>
        private async Task<string> Exchange(string message, int seconds)
        {
            TcpClient tcp = null;
            try
            {
                IPAddress address = (await Dns.GetHostAddressesAsync(ipAddress))[0];
                tcp = new TcpClient(address.AddressFamily);
                Task<string> exchange = Talk(tcp, address, message);
                if (await Task.WhenAny(exchange, Task.Delay(TimeSpan.FromSeconds(seconds))) != exchange)
                {
                    throw new TimeoutException(string.Format("No answer within {0} s", seconds));
                }
                string reply = await exchange;
                connected = true;
                return reply;
            }
            catch (Exception exception)
            {
                connected = false;
                if (message != null)
                {
                    logger.Trace(exception, "Sending {0} to {1}:{2} failed", message, ipAddress, port);
                }
                return null;
            }
            finally
            {
                if (tcp != null)
                {
                    tcp.Close();
                }
            }
        }

        private async Task<string> Talk(TcpClient tcp, IPAddress address, string message)
        {
            await tcp.ConnectAsync(address, port);
            if (message == null)
            {
                return string.Empty;
            }

            NetworkStream stream = tcp.GetStream();
            byte[] data = Encoding.UTF8.GetBytes(message + EndOfMessage);
            await stream.WriteAsync(data, 0, data.Length);

            // The server closes the connection after its reply.
            MemoryStream received = new MemoryStream();
            await stream.CopyToAsync(received);
            string reply = Encoding.UTF8.GetString(received.ToArray());
            int end = reply.IndexOf(EndOfMessage, StringComparison.Ordinal);
            return end < 0 ? reply : reply.Substring(0, end);
        }

        public void Dispose()
        {
            probeTimer.Dispose();
        }
    }
}
