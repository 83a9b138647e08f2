/*
 * Code-behind for the flights grid that keeps the selected flight in view and validates renames.
 * Messenger handlers registered in the constructor rebind the grid, scroll the selection into
 * view, start a rename edit or take focus. The sort, selection, theme and target-update handlers
 * do the same scrolling. A Title cell edit is checked in order: unchanged, empty, same as the
 * current title, clashing with another flight's file name, then saved through SaveAs.
 * FlightTitleChangedMessage is broadcast only when that save succeeds.
 */
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Interaction logic for FlightsView.xaml
    /// </summary>
    public partial class FlightsView
    {
        /// <summary>
        /// Provides an easy accessor to the Viewmodel
        /// </summary>
        public FlightsViewModel Vm
        {
            // A direct cast, so this returns null when DataContext is null but throws if
            // DataContext holds another type.
            get { return (FlightsViewModel) DataContext; }
        }

        public FlightsView()
        {
            InitializeComponent();
            xRadGridViewFlights.KeyboardCommandProvider = new GridCustomKeyboardCommandProvider(xRadGridViewFlights);

            Messenger.Default.Register<ThemeChangedMessage>(this, ThemeChanged);
            // Starts editing the grid's current cell, which for the Title column leads to the
            // validation in xRadGridViewFlightsCellValidating.
            Messenger.Default.Register<RenameFlightMessage>(this, message => xRadGridViewFlights.BeginEdit());
            // The message may arrive off the UI thread, so the work is marshalled: it runs at once
            // on the UI thread, otherwise it is queued to the dispatcher.
            Messenger.Default.Register<FlightChangedMessage>(this, message => DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Rebind reloads the rows from the source, which can move the selected row out of
                // view, hence the scroll after it.
                xRadGridViewFlights.Rebind();
                if (xRadGridViewFlights.SelectedItem != null)
                {
                    xRadGridViewFlights.ScrollIntoView(xRadGridViewFlights.SelectedItem);
                }
            }));
            Messenger.Default.Register<CustomFilterChangedMessage>(this,message =>
                                                                      {
                                                                          // Filter messages are broadcast for every grid, so
                                                                          // this reference check ignores filters applied to
                                                                          // other grids.
                                                                          if(message.Grid != null && message.Grid  == xRadGridViewFlights)
                                                                          {
                                                                              if (xRadGridViewFlights.SelectedItem != null)
                                                                              {
                                                                                  xRadGridViewFlights.ScrollIntoView(xRadGridViewFlights.SelectedItem);
                                                                              }
                                                                              if(Vm != null)
                                                                              {
                                                                                  // A null, empty or whitespace-only filter value
                                                                                  // counts as no custom filter.
                                                                                  Vm.HasCustomFilter = !string.IsNullOrWhiteSpace(message.FilterValue);
                                                                              }
                                                                          }
                                                                      });

            Messenger.Default.Register<PaneActivatedMessage>(this, message =>
            {
                // Only activation of the flights pane moves keyboard focus here; other panes are
                // ignored.
                if(message.NewPane == PaneTypes.Flights)
                {
                    xRadGridViewFlights.Focus();
                }
            });
        }

        /// <summary>
        /// The visualization of the data grid has changed. Ensure the selected item is still visible
        /// </summary>
        /// <param name="message"></param>
        private void ThemeChanged(ThemeChangedMessage message)
        {
            if (xRadGridViewFlights.SelectedItem != null)
            {
                xRadGridViewFlights.ScrollIntoView(xRadGridViewFlights.SelectedItem);
            }
        }

        /// <summary>
        /// The <see cref="Flight"/> under edit  is changed. Ensure this one is visible
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xRadGridViewFlightsTargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            if (xRadGridViewFlights.SelectedItem != null)
            {
                xRadGridViewFlights.ScrollIntoView(xRadGridViewFlights.SelectedItem);
            }
        }

        private void xRadGridViewFlightsCellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            // Only the Title column is checked; edits to other columns leave IsValid untouched.
            if (e.Cell.Column.UniqueName == "Title")
            {
                // no change 
                if (e.NewValue == e.OldValue)
                {
                    e.IsValid = true;
                    return;
                }
                // we need a filename, not an empty string
                if (string.IsNullOrWhiteSpace(e.NewValue as string))
                {
                    // Rejects null, non-string and whitespace-only values, e.g. "   ".
                    e.IsValid = false;
                    e.ErrorMessage = "The name of the flight cannot be empty";
                    return;
                }

                // The selected row is taken to be the flight being renamed.
                var selectedFlight = xRadGridViewFlights.SelectedItem as Flight;
                // no change
                if (selectedFlight == null  || selectedFlight.Title == (string)e.NewValue)
                {
                    // With no Flight selected, the edit is accepted without saving anything.
                    e.IsValid = true;
                    return;
                }
                // there exists another flight with the same name
                foreach (object item in xRadGridViewFlights.Items)
                {
                    var flt = item as Flight;
                    // The clash test uses FileNameOnly of the other flights, not their titles.
                    // Renaming to "Leg2" fails when another flight's file name is "Leg2". The
                    // reference check skips the flight being edited.
                    if (flt != null && flt != selectedFlight && flt.FileNameOnly == e.NewValue.ToString())
                    {
                        e.IsValid = false;
                        e.ErrorMessage =$"Another flight exists with file name: {e.NewValue}";
                        return;
                    }
                }

                // try to save the flight under the new name
                if (!selectedFlight.SaveAs(e.NewValue.ToString()))
                {
                    // A failed save rejects the edit, so no title-changed message is sent.
                    e.IsValid = false;
                    e.ErrorMessage = "Unable to save flight";
                    return;
                }

                // Reached only after every check passes and SaveAs returns true.
                Messenger.Default.Send(new FlightTitleChangedMessage(this));
                e.IsValid = true;
            }
        }

        /// <summary>
        /// The data in the grid is sorted. Make sure of to locate the selected item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xRadGridViewFlightsSorted(object sender, GridViewSortedEventArgs e)
        {
            if (xRadGridViewFlights.SelectedItem != null)
            {
                // Sorting can move the selected row anywhere in the list, so it is scrolled back
                // into view.
                xRadGridViewFlights.ScrollIntoView(xRadGridViewFlights.SelectedItem);
            }
        }

        /// <summary>
        /// Selected item in the grid is changed. Make sure of to locate the selected item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xRadGridViewFlightsSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (xRadGridViewFlights.SelectedItem != null)
            {
                xRadGridViewFlights.ScrollIntoView(xRadGridViewFlights.SelectedItem);
            }
        }
    }
}
