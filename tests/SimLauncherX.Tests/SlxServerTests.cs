extern alias slx;

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Common;
using Xunit;
using Listener = slx::SlxServer.Model.AsynchronousSocketListener;
using MainViewModel = slx::SlxServer.ViewModel.MainViewModel;

namespace SimLauncherX.Tests
{
    public class SlxServerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "slx " + Guid.NewGuid().ToString("N"));
        private readonly Listener listener = new Listener();

        public SlxServerTests()
        {
            Directory.CreateDirectory(folder);
            listener.IpAddress = "127.0.0.1";
            listener.Port = FreePort();
        }

        public void Dispose()
        {
            listener.Close();
            Directory.Delete(folder, true);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static bool Eventually(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++) {
                Thread.Sleep(100);
            }
            return condition();
        }

        private AsynchronousSocketClient Client()
        {
            listener.StartListening();
            return new AsynchronousSocketClient("127.0.0.1", listener.Port);
        }

        [Fact]
        public async Task FileCopyCopiesAndKeepsOnlyTheFirstBackup()
        {
            string source = Path.Combine(folder, "new.cfg"), destination = Path.Combine(folder, "fsx.cfg");
            File.WriteAllText(source, "new");
            File.WriteAllText(destination, "old");
            var client = Client();

            Assert.Equal("filecopy,1", await client.SendString($"filecopy,{source},{destination},1", 5));
            File.WriteAllText(source, "newer");
            Assert.Equal("filecopy,1", await client.SendString($"filecopy,{source},{destination},1", 5));

            Assert.Equal("newer", File.ReadAllText(destination));
            Assert.Equal("old", File.ReadAllText(destination + ".SimLauncherX_Backup.cfg"));
            Assert.Equal("filecopy,0", await client.SendString($"filecopy,{source}.missing,{destination},1", 5));
        }

        [Fact]
        public async Task RunStartsAProgramInBothForms()
        {
            // An unquoted program path with a space, its argument after the next space.
            string program = Path.Combine(folder, "touch it.sh");
            File.WriteAllText(program, "#!/bin/sh\ntouch \"$1\"\n");
            Process.Start("chmod", $"+x \"{program}\"").WaitForExit();
            string first = Path.Combine(folder, "first"), second = Path.Combine(folder, "second");
            var client = Client();

            Assert.Equal("run,1", await client.SendString($"run,{program} \"{first}\"", 5));
            Assert.Equal("run,1", await client.SendString($"run,/bin/sh,-c \"touch '{second}'\"", 5));
            Assert.Equal("run,0", await client.SendString($"run,{folder}/none.exe,", 5));

            Assert.True(Eventually(() => File.Exists(first) && File.Exists(second)));
        }

        [Fact]
        public async Task SimProcessOfARunningProcessIsReadBySimLauncherX()
        {
            listener.StartListening();
            var client = new DorneZa.SimLauncherX.Common.AsynchronousSocketClient("127.0.0.1", listener.Port);
            // A copy of sleep under a name of its own, so that no other sleep on this machine answers.
            string name = "slx" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(folder);
            File.Copy("/bin/sleep", Path.Combine(folder, name));
            Process.Start("chmod", "+x \"" + Path.Combine(folder, name) + "\"").WaitForExit();
            var sleep = Process.Start(Path.Combine(folder, name), "30");
            try {
                Assert.Equal("simprocess start,1", await client.SendString("simprocess start," + name, 5));
                Assert.True(Eventually(() => client.Connected));

                var process = new DorneZa.SimLauncherX.Common.SimProcess(client);
                await process.Update();
                Assert.True(process.WorkingSet > 0);
                Assert.True(process.VirtualMemory >= process.WorkingSet);
                Assert.Equal(sleep.StartTime, process.StartTime);
            } finally {
                sleep.Kill();
                sleep.WaitForExit();
            }
            Assert.Equal("simprocess get", await client.SendString("simprocess get", 5));
            Assert.Equal("simprocess start,0", await client.SendString("simprocess start,no such process", 5));
        }

        // A wrong address or port is an error of the listener, and MainViewModel's ChangeIpAddressCommand stays
        // disabled until the edit is valid.
        [Fact]
        public void WrongAddressOrPortIsAnErrorAndCannotBeSaved()
        {
            DesignMode.Off();
            // Windows always has the Run key MainViewModel opens; Mono's emulated registry starts without it.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run").Dispose();
            using (var vm = new MainViewModel()) {
                vm.Listener.Close();
                vm.Listener.IpAddress = "300.1.2.3";
                Assert.True(vm.Listener.IsDirty && vm.Listener.HasErrors);
                Assert.False(vm.ChangeIpAddressCommand.CanExecute(null));

                vm.Listener.IpAddress = "127.0.0.2";
                Assert.True(vm.ChangeIpAddressCommand.CanExecute(null));

                vm.Listener.Port = 70000;
                Assert.True(vm.Listener.HasErrors);
                Assert.False(vm.ChangeIpAddressCommand.CanExecute(null));
            }
        }

        [Fact]
        public async Task ClientOfAServerThatIsDownIsNotConnectedAndDoesNotThrow()
        {
            using (var client = new AsynchronousSocketClient("127.0.0.1", FreePort())) {
                Assert.Equal(string.Empty, await client.SendString("simprocess get", 5));
                Assert.False(client.Connected);
            }
        }
    }
}
