using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace SimLauncherX.Tests
{
    /// <summary>
    /// Mono keeps the settings' user.config under $XDG_DATA_HOME, the application data under $XDG_CONFIG_HOME and the
    /// current user's registry under ~/.mono/registry, one of each for every test run of this machine, and fails on a
    /// user.config a run before left, or on a simulator's key or folder the machine holds: each test run gets folders of
    /// its own.
    /// </summary>
    internal static class UserSettingsFolder
    {
        [ModuleInitializer]
        internal static void Isolate()
        {
            string folder = Path.Combine(Path.GetTempPath(), "slx-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "data"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
            // Mono's registry reads the home folder once, when the process starts: its folder is set here instead.
            typeof(Microsoft.Win32.RegistryKey).Assembly.GetType("Microsoft.Win32.KeyHandler")?
                .GetField("user_store", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, Path.Combine(folder, "registry"));
        }
    }
}
