/*
 * Brings one docked pane of the main window to the front on request. The pane is chosen from a
 * PaneTypes value, and a busy indicator is raised through the MvvmLight messenger while the switch
 * is queued. The pane lookup and docking changes are queued from a worker thread onto the UI
 * dispatcher, because RadPane and RadDocking are UI controls.
 */
using System;
using System.IO.IsolatedStorage;
using System.Threading.Tasks;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using CommonServiceLocator;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.Utilities;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView
    {
        /// <summary>
        /// Callers can await this, but the returned task tracks only the queuing of the UI work, as
        /// the following comments explain.
        /// </summary>
        public async Task ActivatePane(PaneTypes pane)
        {
            // Raises the busy state and shows the pane's description text; the message sent at the
            // end of the method clears it.
            Messenger.Default.Send(new BusyChangedMessage(this, true,
                $"Activating {pane.ToDescription()} window ...", true));
            await Task.Run(() =>
            {
                // Because this runs on a thread-pool thread, CheckBeginInvokeOnUI posts the
                // delegate to the dispatcher and returns at once, so the awaited task can finish
                // before the pane has actually changed.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    RadPane paneToActivate = null;
                    // A PaneTypes value with no case leaves paneToActivate null, so the method
                    // only toggles the busy state and changes no pane.
                    switch(pane)
                    {
                        case PaneTypes.Flights:
                            paneToActivate = xFlightsPane;
                            break;
                        case PaneTypes.FlightPlans:
                            paneToActivate = xFlightPlansPane;
                            break;
                        case PaneTypes.Profiles:
                            paneToActivate = xProfilesPane;
                            break;
                        case PaneTypes.Map:
                            paneToActivate = xMapPane;
                            break;
                        case PaneTypes.Aircraft:
                            paneToActivate = xAircraftPane;
                            break;
                        case PaneTypes.FuelPayload:
                            paneToActivate = xFuelPayloadPane;
                            break;
                        case PaneTypes.Systems:
                            paneToActivate = xSystemsPane;
                            break;
                        case PaneTypes.Airports:
                            paneToActivate = xAirportsPane;
                            break;
                        case PaneTypes.Time:
                            paneToActivate = xTimePane;
                            break;
                        case PaneTypes.Weather:
                            paneToActivate = xWeatherPane;
                            break;
                        case PaneTypes.PdfViewer:
                            paneToActivate = xPdfViewerPane;
                            break;
                        case PaneTypes.ImageViewer:
                            paneToActivate = xImageViewerPane;
                            break;
                        case PaneTypes.RadioStack:
                            paneToActivate = xRadioStackPane;
                            break;
                        case PaneTypes.Launch:
                            paneToActivate = xLaunchPane;
                            break;
                        case PaneTypes.Instruments:
                            paneToActivate = xInstrumentsPane;
                            break;
                        case PaneTypes.G1000:
                            paneToActivate = xG1000Pane;
                            break;
                    }
                    if(paneToActivate != null)
                    {
                        // The pane is unhidden first, so a pane the user had closed becomes
                        // visible again before RadDocking makes it active.
                        paneToActivate.IsHidden = false;
                        xRadDocking.ActivePane = paneToActivate;
                    }
                });
            });
            // Clears the busy state with an empty message.
            Messenger.Default.Send(new BusyChangedMessage(this, false, "", true));
        }
    }

}
