using Telerik.Windows.Persistence.Services;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// The persistence provider MainView registers for RadGridView (the grids' columns, sorting and
    /// filters). The persistence stand-in saves and restores nothing, so it has nothing to provide.
    /// </summary>
    public class GridViewCustomPropertyProvider : ICustomPropertyProvider
    {
    }
}
