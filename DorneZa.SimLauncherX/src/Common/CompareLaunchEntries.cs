using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// Orders launch entries by their tile position.
    /// </summary>
    public class CompareLaunchEntries : IComparer<LaunchEntry>
    {
        public int Compare(LaunchEntry x, LaunchEntry y)
        {
            return x.DisplayIndex.CompareTo(y.DisplayIndex);
        }
    }
}
