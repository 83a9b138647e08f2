/*
 * Code-behind for a WPF view that blocks its tooltips while the bound instruments view model
 * reports InstrumentsControlFlight as false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DorneZa.SimLauncherX.ViewModel;

namespace DorneZa.SimLauncherX.Views
{
    public partial class TurnCoordinator
    {
        private InstrumentsViewModel Vm { get { return (InstrumentsViewModel)DataContext; } }
        public TurnCoordinator()
        {
            InitializeComponent();
        }

        private void InstrumentsToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // Setting Handled cancels the tooltip, and when no view model is bound the tooltip
            // still opens.
            if (Vm != null && !Vm.InstrumentsControlFlight)
                e.Handled = true;
        }
    }
}
