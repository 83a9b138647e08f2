/*
 * A WPF user control for a vertical speed indicator. When the bound view model's
 * InstrumentsControlFlight is true, the mouse wheel changes the selected aircraft's vertical speed
 * and a double click sets it to zero; when it is false, the control's tooltip is kept from
 * opening. Every handler reads the view model through Vm and does nothing when it is null.
 */
using DorneZa.SimLauncherX.ViewModel;
using System.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    public partial class VerticalSpeedIndicator : UserControl
    {
        /// <summary>
        /// A null DataContext gives null, which each handler checks. A DataContext of another type
        /// makes this cast throw.
        /// </summary>
        InstrumentsViewModel Vm => (InstrumentsViewModel)DataContext;

        public VerticalSpeedIndicator()
        {
            InitializeComponent();
        }

        void InstrumentsToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (Vm != null)
            {
                if (!Vm.InstrumentsControlFlight)
                {
                    // Marking the event handled stops the tooltip from opening.
                    e.Handled = true;
                }
            }
        }

        void VerticalSpeedIndicatorMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (Vm != null)
            {
                if (Vm.InstrumentsControlFlight)
                {
                    // Control is checked before Shift, so holding both uses the 100 step. Only the
                    // sign of Delta is used, and a zero Delta counts as downward.
                    if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
                    {
                        // The bounds passed to Limit are ±100 × MaxVerticalSpeedScale; for
                        // example, a scale of 20 gives -2000 and 2000.
                        Vm.SelectedAircraft.FlightData.VerticalSpeed = DorneZa.Utilities.MathExt.Limit(Vm.SelectedAircraft.FlightData.VerticalSpeed + (e.Delta > 0 ? 100 : -100), -100 * Vm.MaxVerticalSpeedScale, 100 * Vm.MaxVerticalSpeedScale);
                    }
                    else if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) == System.Windows.Input.ModifierKeys.Shift)
                    {
                        Vm.SelectedAircraft.FlightData.VerticalSpeed = DorneZa.Utilities.MathExt.Limit(Vm.SelectedAircraft.FlightData.VerticalSpeed + (e.Delta > 0 ? 1000 : -1000), -100 * Vm.MaxVerticalSpeedScale, 100 * Vm.MaxVerticalSpeedScale);
                    }
                    else
                    {
                        Vm.SelectedAircraft.FlightData.VerticalSpeed = DorneZa.Utilities.MathExt.Limit(Vm.SelectedAircraft.FlightData.VerticalSpeed + (e.Delta > 0 ? 10 : -10), -100 * Vm.MaxVerticalSpeedScale, 100 * Vm.MaxVerticalSpeedScale);
                    }
                }
            }
        }

        void VerticalSpeedIndicatorMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Vm != null)
            {
                if (Vm.InstrumentsControlFlight)
                {
                    Vm.SelectedAircraft.FlightData.VerticalSpeed = 0;
                }
            }
        }
    }
}
