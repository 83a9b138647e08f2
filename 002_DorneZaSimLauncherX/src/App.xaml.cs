using System.Windows;

namespace DorneZa.SimLauncherX
{
    public partial class App : Application
    {
    }
}
