/*
 * Handles mouse input on a horizontal situation indicator bound to an InstrumentsViewModel: wheel
 * turns and double-clicks adjust the heading bug, the aircraft heading and the NAV1 course, clicks
 * toggle the GPS or NAV source, and tooltips are hidden when their control has no effect. The
 * wheel handlers share one pattern: only the sign of Delta is used, Control gives a step of 5,
 * Shift a step of 10 and no modifier a step of 1. Control is tested first, so Control+Shift steps
 * by 5.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.ViewModel;

namespace DorneZa.SimLauncherX.Views
{
    public partial class HorizontalSituationIndicator : UserControl
    {
        /// <summary>
        /// Returns null until a DataContext is set, which is why every handler checks it first.
        /// </summary>
        private InstrumentsViewModel Vm
        {
            get { return (InstrumentsViewModel)DataContext; }
        }

        public HorizontalSituationIndicator()
        {
            InitializeComponent();
        }

        private void InstrumentsToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // Setting Handled in ToolTipOpening keeps the tooltip from showing.
            if (Vm != null && !Vm.InstrumentsControlFlight)
            {
                // Skip running it if the instruments don't control the flight
                e.Handled = true;
            }
        }

        private void NavGpsSwitchMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Flips the selected aircraft's autopilot flag, unlike NavGpsMouseLeftButtonDown,
            // which flips the view model's own GpsDrivesNav1.
            if (Vm != null && Vm.SelectedAircraft != null && Vm.SelectedAircraft.Autopilot != null)
            {
                Vm.SelectedAircraft.Autopilot.GpsDrivesNav1 = !Vm.SelectedAircraft.Autopilot.GpsDrivesNav1;
            }
        }

        private void HeadingBugAdjustMouseWheel(object sender, MouseWheelEventArgs e)
        {
           
        }

        private void HeadingBugMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Vm != null)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    // Wheel magnitude is ignored, so a Delta of 120 or 240 both add one step; no
                    // range check is done here, so 359 plus one step passes 360 to the setter.
                    Vm.HeadingBug += e.Delta > 0 ? 5 : -5;
                    return;
                }

                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    Vm.HeadingBug += e.Delta > 0 ? 10 : -10;
                    return;
                }

                Vm.HeadingBug += e.Delta > 0 ? 1 : -1; 
            }
        }

        private void HeadingBugMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Vm != null)
            {
                // A single click leaves the bug alone; only a ClickCount of 2 resets it.
                if (e.ClickCount == 2)
                {
                    Vm.HeadingBug = 0;
                }
            }
        }

        private async void HeadingMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Vm != null && Vm.SelectedAircraft != null)
            {
                // When the instruments don't control the flight, the new heading goes to the
                // simulator through SetHeadingAsync; otherwise FlightData.Heading is changed in
                // place. Either way the step is added to the current heading, e.g. 90 with Shift
                // and a wheel-up gives 100.
                if (!Vm.InstrumentsControlFlight)
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        await SimConnectService.simConnectService.SetHeadingAsync(Vm.SelectedAircraft.FlightData.Heading + (e.Delta > 0 ? 5.0 : -5.0));
                        return;
                    }

                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    {
                        await SimConnectService.simConnectService.SetHeadingAsync(Vm.SelectedAircraft.FlightData.Heading + (e.Delta > 0 ? 10.0 : -10.0));
                        return;
                    }

                    await SimConnectService.simConnectService.SetHeadingAsync(Vm.SelectedAircraft.FlightData.Heading + (e.Delta > 0 ? 1.0 : -1.0));
                }
                else
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        Vm.SelectedAircraft.FlightData.Heading += (e.Delta > 0 ? 5.0 : -5.0);
                        return;
                    }

                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    {
                        Vm.SelectedAircraft.FlightData.Heading += (e.Delta > 0 ? 10.0 : -10.0);
                        return;
                    }

                    Vm.SelectedAircraft.FlightData.Heading += (e.Delta > 0 ? 1.0 : -1.0);  
                }
            }
        }

        private void NavGpsMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Vm != null)
            {
                Vm.GpsDrivesNav1 = !Vm.GpsDrivesNav1;
            }
        }

        private void xCourseSelectorToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // Unlike the instruments tooltip, this one is also hidden when no view model is bound.
            if (Vm == null || Vm.GpsDrivesNav1)
            {
                // Skip running it if the GPS is driving the CDI
                e.Handled = true;
            }
        }

        private void xCourseSelectorMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Vm != null)
            {
                // The course turns by wheel only while NAV1 is not driven by the GPS; otherwise
                // the wheel does nothing.
                if (!Vm.GpsDrivesNav1)
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        Vm.Nav1Obs += e.Delta > 0 ? 5 : -5;
                        return;
                    }

                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    {
                        Vm.Nav1Obs += e.Delta > 0 ? 10 : -10;
                        return;
                    }

                    Vm.Nav1Obs += e.Delta > 0 ? 1 : -1;  
                }
            }
        }

        private void xCourseSelectorMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Vm != null)
            {
                // The reset applies even while the GPS drives NAV1, since GpsDrivesNav1 is not
                // checked here.
                if (e.ClickCount == 2)
                {
                    Vm.Nav1Obs = 0;
                }
            }
        }

    }
}
