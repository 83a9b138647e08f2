/*
 * Supplies a WPF FrameworkElement to show as an object's tooltip.
 */
using System.Windows;

namespace DorneZa.SimLauncherX.Model
{
    public interface IToolTip
    {
        FrameworkElement ToolTip { get; }
    }
}
