using DorneZa.SimLauncherX.Common;
using DorneZa.Utilities;
using GalaSoft.MvvmLight.Threading;
using NLog;
using SlxServer.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace SlxServer.Model
{
    /// <summary>
    /// Serves SimLauncherX's AsynchronousSocketClient: one request per connection, the request and
    /// the reply each ended by AsynchronousSocketClient.EndOfMessage. Requests are carried out one at
    /// a time, so a file copy that arrives before a run is done before the program starts.
    /// </summary>
    public class AsynchronousSocketListener : ObservableINotifyDataErrorInfoObject, IDisposable
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly object commandLock = new object();
        private Socket listener;
        private Process process;
        private SimProcess simProcess;

        public const string IpAddressPropertyName = "IpAddress";
        private string ipAddress;

        public string IpAddress {
            get { return ipAddress; }
            set {
                if (ipAddress == value) {
                    return;
                }
                RaisePropertyChanging(IpAddressPropertyName);
                ipAddress = value;
                IPAddress address;
                SetErrors(IpAddressPropertyName, IPAddress.TryParse(value, out address) ? null : new List<string> { "Not an IP address" });
                IsDirty = true;
                RaisePropertyChanged(IpAddressPropertyName);
            }
        }

        public const string PortPropertyName = "Port";
        private int port;

        public int Port {
            get { return port; }
            set {
                if (port == value) {
                    return;
                }
                RaisePropertyChanging(PortPropertyName);
                port = value;
                SetErrors(PortPropertyName, port > IPEndPoint.MinPort && port <= IPEndPoint.MaxPort ? null : new List<string> { "Not a port number" });
                IsDirty = true;
                RaisePropertyChanged(PortPropertyName);
            }
        }

        public const string IsDirtyPropertyName = "IsDirty";
        private bool isDirty;

        public bool IsDirty {
            get { return isDirty; }
            set {
                if (isDirty == value) {
                    return;
                }
                RaisePropertyChanging(IsDirtyPropertyName);
                isDirty = value;
                RaisePropertyChanged(IsDirtyPropertyName);
            }
        }

        public const string TextReceivedPropertyName = "TextReceived";
        private string textReceived = string.Empty;

        public string TextReceived {
            get { return textReceived; }
            set {
                if (textReceived == value) {
                    return;
                }
                RaisePropertyChanging(TextReceivedPropertyName);
                textReceived = value;
                RaisePropertyChanged(TextReceivedPropertyName);
            }
        }

        public const string TextSentPropertyName = "TextSent";
        private string textSent = string.Empty;

        public string TextSent {
            get { return textSent; }
            set {
                if (textSent == value) {
                    return;
                }
                RaisePropertyChanging(TextSentPropertyName);
                textSent = value;
                RaisePropertyChanged(TextSentPropertyName);
            }
        }

        /// <summary>
        /// Takes the saved address and port, with the same fallbacks as cancelling an edit, and
        /// opens no socket.
        /// </summary>
        public AsynchronousSocketListener()
        {
            IpAddress = Settings.Default.IpAddress;
            if (string.IsNullOrEmpty(IpAddress)) {
                IpAddress = GetIpAddress();
            }
            Port = Settings.Default.Port;
            if (Port <= 0) {
                Port = 11000;
            }
            IsDirty = false;
        }

        /// <summary>
        /// The IPv4 address of the first working network interface other than loopback, else
        /// 127.0.0.1.
        /// </summary>
        public string GetIpAddress()
        {
            IPAddress address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return (address ?? IPAddress.Loopback).ToString();
        }

        public void SaveIpAddress()
        {
            Settings.Default.IpAddress = IpAddress;
            Settings.Default.Port = Port;
            Settings.Default.Save();
        }

        /// <summary>
        /// Binds and starts accepting in the background, then returns. A failure (port in use,
        /// address not on this machine) is shown in TextReceived, so the user can change the address.
        /// </summary>
        public void StartListening()
        {
            try {
                IPAddress address = IPAddress.Parse(IpAddress);
                listener = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                listener.Bind(new IPEndPoint(address, Port));
                listener.Listen(100);
                listener.BeginAccept(AcceptCallback, listener);
                logger.Info("Listening on {0}:{1}", IpAddress, Port);
            } catch (Exception exception) {
                logger.Error(exception, "Cannot listen on {0}:{1}", IpAddress, Port);
                Append(true, string.Format("Cannot listen on {0}:{1}: {2}", IpAddress, Port, exception.Message));
            }
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            Socket server = (Socket)ar.AsyncState;
            Socket handler;
            try {
                handler = server.EndAccept(ar);
                server.BeginAccept(AcceptCallback, server);
            } catch (Exception) {
                // Close() ends the accepting here.
                return;
            }
            Task.Run(() => Serve(handler));
        }

        private void Serve(Socket handler)
        {
            using (handler) {
                try {
                    handler.ReceiveTimeout = 10000;
                    MemoryStream received = new MemoryStream();
                    byte[] buffer = new byte[4096];
                    string request = string.Empty;
                    int read;
                    while ((read = handler.Receive(buffer)) > 0) {
                        received.Write(buffer, 0, read);
                        request = Encoding.UTF8.GetString(received.ToArray());
                        if (request.Contains(AsynchronousSocketClient.EndOfMessage)) {
                            break;
                        }
                    }
                    // A connection closed without a request is the client's check of Connected.
                    if (received.Length == 0) {
                        return;
                    }
                    int end = request.IndexOf(AsynchronousSocketClient.EndOfMessage, StringComparison.Ordinal);
                    request = (end < 0 ? request : request.Substring(0, end)).Trim('\r', '\n');

                    string reply;
                    lock (commandLock) {
                        Append(true, request);
                        reply = Execute(request);
                        Append(false, reply);
                    }
                    handler.Send(Encoding.UTF8.GetBytes(reply + AsynchronousSocketClient.EndOfMessage));
                    handler.Shutdown(SocketShutdown.Both);
                } catch (Exception exception) {
                    logger.Warn(exception, "Serving a request failed");
                }
            }
        }

        /// <summary>
        /// Replies "&lt;command&gt;,&lt;result&gt;"; "simprocess get" without a comma when there is
        /// nothing to report.
        /// </summary>
        private string Execute(string request)
        {
            string[] fields = request.Split(new[] { ',' }, 2);
            string command = fields[0].Trim().ToLowerInvariant();
            string rest = fields.Length > 1 ? fields[1] : string.Empty;
            switch (command) {
                case "run":
                    return "run," + Run(rest);
                case "filecopy":
                    return "filecopy," + FileCopy(rest);
                case "simprocess start":
                    return "simprocess start," + StartSimProcess(rest.Trim());
                case "simprocess get":
                    return GetSimProcess();
                default:
                    return "error,unknown command";
            }
        }

        /// <summary>
        /// "&lt;program&gt;,&lt;args&gt;", or "&lt;program&gt;[ &lt;args&gt;]" where the program path is not quoted
        /// and may hold spaces: then the shortest part before a space that is a file is the program.
        /// </summary>
        private string Run(string rest)
        {
            string program = rest.Trim();
            string arguments = string.Empty;
            string[] fields = rest.Split(new[] { ',' }, 2);
            if (fields.Length == 2) {
                program = fields[0].Trim();
                arguments = fields[1];
            } else if (!File.Exists(program)) {
                for (int space = program.IndexOf(' '); space > 0; space = program.IndexOf(' ', space + 1)) {
                    if (File.Exists(program.Substring(0, space))) {
                        arguments = program.Substring(space + 1);
                        program = program.Substring(0, space);
                        break;
                    }
                }
            }
            try {
                Process.Start(new ProcessStartInfo(program, arguments) { WorkingDirectory = Path.GetDirectoryName(program), UseShellExecute = false });
                return "1";
            } catch (Exception exception) {
                logger.Error(exception, "Cannot run {0} {1}", program, arguments);
                return "0";
            }
        }

        /// <summary>
        /// "&lt;source&gt;,&lt;destination&gt;,&lt;0|1&gt;": with 1 an existing destination is first kept once as
        /// "&lt;destination&gt;.SimLauncherX_Backup&lt;extension&gt;", as SimLauncherX does locally.
        /// </summary>
        private string FileCopy(string rest)
        {
            string[] fields = rest.Split(',');
            if (fields.Length != 3 || string.IsNullOrWhiteSpace(fields[0]) || string.IsNullOrWhiteSpace(fields[1]) || !File.Exists(fields[0])) {
                return "0";
            }
            string source = fields[0];
            string destination = fields[1];
            try {
                if (fields[2].Trim() == "1" && File.Exists(destination)) {
                    string backup = string.Format(@"{0}.SimLauncherX_Backup{1}", destination, Path.GetExtension(destination));
                    if (!File.Exists(backup)) {
                        File.Copy(destination, backup);
                    }
                }
                File.Copy(source, destination, true);
                return "1";
            } catch (Exception exception) {
                logger.Error(exception, "Cannot copy {0} to {1}", source, destination);
                return "0";
            }
        }

        /// <summary>
        /// Remembers the first process of that name for "simprocess get".
        /// </summary>
        private string StartSimProcess(string name)
        {
            process = Process.GetProcessesByName(name).FirstOrDefault();
            simProcess = process == null ? null : new SimProcess(process);
            return simProcess == null ? "0" : "1";
        }

        /// <summary>
        /// Samples the remembered process with SimLauncherX's own SimProcess and sends it as XML.
        /// </summary>
        private string GetSimProcess()
        {
            if (simProcess == null || process.HasExited) {
                return "simprocess get";
            }
            simProcess.Update().Wait();
            return "simprocess get," + simProcess.SerializeToString();
        }

        private void Append(bool received, string text)
        {
            Action append = () => {
                if (received) {
                    TextReceived += text + Environment.NewLine;
                } else {
                    TextSent += text + Environment.NewLine;
                }
            };
            if (DispatcherHelper.UIDispatcher != null) {
                DispatcherHelper.CheckBeginInvokeOnUI(append);
            } else {
                append();
            }
        }

        /// <summary>
        /// Frees the port at once; may be called more than once.
        /// </summary>
        public void Close()
        {
            if (listener != null) {
                listener.Close();
                listener = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
