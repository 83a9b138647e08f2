// Stand-in for the NOAA (weather.noaa.gov) and aviationweather.gov web servers SimLauncherX reads METAR, decoded METAR,
// TAF and METAR cycle text from: serves the files of a folder over HTTP on this machine, the URL path naming the file.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace WeatherServer
{
    public class WeatherServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;

        /// <summary>Starts serving the files under root on http://localhost:port/.</summary>
        public WeatherServer(string root, int port)
        {
            this.root = Path.GetFullPath(root);
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
            listener.Start();
            Task.Run(() => Serve());
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            // The path names a file under the root; a path that leaves the root, or names no file, gets the 404 page.
            string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            string file = Path.GetFullPath(Path.Combine(root, relative));
            bool found = file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) && File.Exists(file);
            byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("<html><head><title>404 Not Found</title></head><body>Not Found</body></html>");

            using (HttpListenerResponse response = context.Response)
            {
                response.StatusCode = found ? 200 : 404;
                response.ContentType = found ? "text/plain" : "text/html";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>WeatherServer [folder [port]]: serves the folder (default: weather beside the program) on the port (default 8421) until Enter.</summary>
        public static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "weather");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8421;

            using (new WeatherServer(folder, port))
            {
                Console.WriteLine("Serving {0} on http://localhost:{1}/ (Enter stops)", folder, port);
                Console.ReadLine();
            }
        }
    }
}
