using System;
using System.Reflection;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// The test assembly doubles as the program whose folder the code under test finds through
    /// Assembly.GetEntryAssembly(), which is null in the test runner's AppDomain.
    /// </summary>
    public static class EntryAssembly
    {
        public static void Main()
        {
        }

        public static void Ensure()
        {
            if (Assembly.GetEntryAssembly() == null)
            {
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(EntryAssembly).Assembly.Location);
            }
        }
    }
}
