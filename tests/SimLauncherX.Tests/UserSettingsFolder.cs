using System;
using System.IO;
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
    /// Mono keeps the settings' user.config under $XDG_DATA_HOME, one file for every test run of this machine, and
    /// fails on a user.config a run before left: each test run gets a folder of its own.
    /// </summary>
    internal static class UserSettingsFolder
    {
        [ModuleInitializer]
        internal static void Isolate()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "slx-tests-" + Guid.NewGuid().ToString("N")));
        }
    }
}
