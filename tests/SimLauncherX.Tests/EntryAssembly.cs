using System;
using System.Reflection;
using Xunit;

// The code under test keeps static state (MVVM Light's Messenger and DispatcherHelper, the OpenAccess stores): tests
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
