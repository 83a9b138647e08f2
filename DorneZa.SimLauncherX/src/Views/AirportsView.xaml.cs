using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.Utilities;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Interaction logic for AirportsView.xaml
    /// </summary>
    public partial class AirportsView
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private Profile currentProfile;

        /// <summary>
        /// Gets the Airports-view-model
        /// </summary>
        public AirportsViewModel Vm { get { return (AirportsViewModel)DataContext; } }

        /// <summary>
        /// Initialize a new instance of the <see cref="AirportsView"/> class
        /// </summary>
        public AirportsView()
        {
            // Required initialization
            InitializeComponent();

            // Register to some messages
            Messenger.Default.Register<ResetAirportsFilterMessage>(this, message =>
            {
                // The sort and all filters are reset only when the requested airport is filtered
                // out of the visible items. Otherwise the user's current view is kept.
                if (!xRadGridViewAirports.Items.Contains(message.SelectedAirport))
                {
                    ResetSorting();
                }
            });
            Messenger.Default.Register<SetSelectedRunwayMessage>(this, SetSelectedRunway);
            Messenger.Default.Register<SetSelectedParkingMessage>(this, SetSelectedParking);
            Messenger.Default.Register<SetSelectedHelipadMessage>(this, SetSelectedHelipad);
            Messenger.Default.Register<FlightChangedMessage>(this, message =>
            {
                // The message may arrive off the UI thread, and the grid must be touched on the
                // dispatcher. The helper runs the check directly when already on the UI thread,
                // otherwise it queues it.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // Reset the filter in the airports-grid when the variation changes
                    if (message.NewFlight == null || message.NewFlight.Aircraft == null || message.NewFlight.Aircraft.Variation == null ||
                        !xRadGridViewAirports.Items.Contains(message.NewFlight.Aircraft.Variation))
                    {
                        ResetAirportFilters();
                    }
                });
            });

            Messenger.Default.Register<CustomFilterChangedMessage>(this, message =>
            {
                // The message is shared by several grids, so only changes on the airport grid are
                // handled here.
                if (message.Grid != null && message.Grid == xRadGridViewAirports)
                {
                    if (xRadGridViewAirports.SelectedItem != null)
                    {
                        xRadGridViewAirports.ScrollIntoView(xRadGridViewAirports.SelectedItem, null);
                    }

                    if (Vm != null)
                    {
                        // A whitespace-only filter counts as no filter.
                        Vm.HasCustomFilter = !string.IsNullOrWhiteSpace(message.FilterValue);
                    }
                }
            });

            // The profile is delivered through the callback and stored for later use by this view.
            Messenger.Default.Send(new RequestCurrentProfileMessage(this, profile =>
            {
                currentProfile = profile;
            }));

            // Register to pane-activation
            Messenger.Default.Register<PaneActivatedMessage>(this, message =>
            {
                // Focus goes to the airport grid only when this pane becomes active.
                if (message.NewPane == PaneTypes.Airports) xRadGridViewAirports.Focus();
            });

            // Register to clear filters
            Messenger.Default.Register<ClearAirportFiltersMessage>(this, _ =>
            {
                ResetSorting();
            });

            Messenger.Default.Register<ExportAirportsToExcelMessage>(this, _ =>
            {
                var saveFileDialog = new CommonSaveFileDialog
                {
                    ShowPlacesList = true,
                    Title = "Export airport list to Excel",
                    InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    DefaultExtension = ".xlsx",
                    AddToMostRecentlyUsedList = true,
                    AlwaysAppendDefaultExtension = true,
                    DefaultFileName = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                        $"SimLauncherX_Airports_ {DateTime.Now:yy-MM-dd HH-mm-ss}")
                };

                saveFileDialog.Filters.Add(
                    new CommonFileDialogFilter("Excel file", "*.xlsx"));

                // A cancelled dialog ends the export before any file is created.
                if (saveFileDialog.ShowDialog() != CommonFileDialogResult.Ok)
                    return;

                // The grid is first written out as comma-separated text to a temporary file, then
                // read back into a workbook and saved as xlsx. This is how the visible grid
                // content reaches an Excel file. The temporary file is deleted whether or not the
                // export succeeds.
                var tempFile = Path.GetTempFileName();

                try
                {
                    using (var sw = new StreamWriter(tempFile, false))
                    {
                        sw.Write(xRadGridViewAirports.ToCsv());
                    }

                    // The import settings must match the text written above: a comma delimiter, with
                    // the first line treated as column headers.
                    IWorkbookFormatProvider formatProvider = new CsvFormatProvider
                    {
                        Settings = { Delimiter = ',', HasHeaderRow = true }
                    };

                    Telerik.Windows.Documents.Spreadsheet.Model.Workbook wb;
                    using (var fileStream = new FileStream(tempFile, FileMode.Open))
                    {
                        wb = formatProvider.Import(fileStream);
                    }

                    // The same variable is reused for the xlsx writer. FileMode.Create overwrites a
                    // file the user picked in the dialog.
                    formatProvider = new XlsxFormatProvider();
                    using (var stream = new FileStream(saveFileDialog.FileName, FileMode.Create))
                    {
                        formatProvider.Export(wb, stream);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error($"Export of airports to Excel failed: {ex}");
                }
                finally
                {
                    File.Delete(tempFile);
                }
            });
        }

        /// <summary>
        /// Reset the sorting in the grid
        /// </summary>
        private void ResetSorting()
        {
            // Filters are cleared before the default sort is set, so the list returns to the full
            // set ordered by ICAO code.
            ClearAllFilters();
            xRadGridViewAirports.SortDescriptors.Clear();
            // The member name must match the Airport property name exactly as written, "IcaoId".
            xRadGridViewAirports.SortDescriptors.Add(new SortDescriptor { Member = "IcaoId", SortDirection = System.ComponentModel.ListSortDirection.Ascending });
        }

        /// <summary>
        /// Clear al filters, except for the airport selection itself
        /// </summary>
        private void ClearAllFilters()
        {
            ResetAirportFilters();

            // The child grids are cleared too, so none keeps filtering while showing another
            // airport's data.
            xRadGridViewRunways.FilterDescriptors.Clear();
            xRadGridViewParkings.FilterDescriptors.Clear();
            xRadGridViewHelipads.FilterDescriptors.Clear();
            xRadGridViewRadioStations.FilterDescriptors.Clear();
            xRadGridViewApproaches.FilterDescriptors.Clear();
            xRadGridViewTransitions.FilterDescriptors.Clear();
        }

        private void ResetAirportFilters()
        {
            // Filters are only reset when the source is a QueryableCollectionView. With any other
            // source, nothing happens.
            if (xRadGridViewAirports.ItemsSource is QueryableCollectionView view)
            {
                // The custom filter descriptor is kept as the same instance and re-added with an
                // empty value. The free-text filter stays attached to the view, and only its text
                // is cleared.
                var customFilter = view.FilterDescriptors.FirstOrDefault(x => x is CustomFilterDescriptor) as CustomFilterDescriptor;
                view.FilterDescriptors.Clear();

                if (customFilter != null)
                {
                    customFilter.FilterValue = string.Empty;
                    view.FilterDescriptors.Add(customFilter);
                }
            }
        }

        /// <summary>
        /// Seta a parking as selected parking
        /// </summary>
        /// <param name="message"></param>
        private void SetSelectedParking(SetSelectedParkingMessage message)
        {
            // The grid is focused before selecting, so the selection shows as active. A null
            // parking clears the selection without scrolling.
            xRadGridViewParkings.Focus();
            xRadGridViewParkings.SelectedItem = message.SelectedParking;
            if (xRadGridViewParkings.SelectedItem != null)
            {
                xRadGridViewParkings.ScrollIntoView(xRadGridViewParkings.SelectedItem);
            }
        }

        /// <summary>
        /// Seta a helipad as selected helipad
        /// </summary>
        /// <param name="message"></param>
        private void SetSelectedHelipad(SetSelectedHelipadMessage message)
        {
            xRadGridViewHelipads.Focus();
            xRadGridViewHelipads.SelectedItem = message.SelectedHelipad;
            if (xRadGridViewHelipads.SelectedItem != null)
            {
                xRadGridViewHelipads.ScrollIntoView(xRadGridViewHelipads.SelectedItem);
            }
        }

        /// <summary>
        /// Set a runway as selected runway, based on the selectionmessage
        /// </summary>
        /// <param name="message"></param>
        private void SetSelectedRunway(SetSelectedRunwayMessage message)
        {
            xRadGridViewRunways.Focus();
            xRadGridViewRunways.SelectedItem = message.SelectedRunway;
            if (xRadGridViewRunways.SelectedItem != null)
            {
                xRadGridViewRunways.ScrollIntoView(xRadGridViewRunways.SelectedItem);
            }
        }

        /// <summary>
        /// Set an airport as the selected airport, so the associated 
        /// runways are shown in the subgrid
        /// Called when selecting an item in the parent-grid
        /// </summary>
        /// <param name="sender">the parent-grid</param>
        /// <param name="e">SelectionChangeEventArgs</param>
        private void xRadGridViewAirportsSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // Validate current item
            if (!(xRadGridViewAirports.SelectedItem is Airport selectedAirport))
                return;

            // The airport grid can be filtered and virtualised, so scrolling runs asynchronously
            // and lets the rows be realised before the selected airport is brought into view.
            xRadGridViewAirports.ScrollIntoViewAsync(selectedAirport);

            // Determine numeric sorting for runways
            xRadGridViewRunways.SortDescriptors.Clear();
            // Each new airport resets the sort and filter state of every child grid, so settings
            // from the previous airport do not hide the new rows.
            xRadGridViewRunways.FilterDescriptors.Clear();

            // Runways are ordered by the number at the start of the RunwayId, then by the
            // non-digit text at its end. This keeps the order numeric rather than textual: "9"
            // comes before "10", and "09L", "09R", "27" stay in that order. For example, "09L"
            // gives the number 9 and the suffix "L", while "27" gives 27 and an empty suffix. The
            // same ordering is repeated for approaches and in both sorting handlers, so change all
            // four together.
            var runways = selectedAirport.Runways
                .Select(r => new { r, rwNr = Regex.Match(r.RunwayId, @"^\d*").Value.ToInt() })
                .Select(a => new { a, rwLRC = Regex.Match(a.r.RunwayId, @"\D*$").Value })
                .OrderBy(a => a.a.rwNr)
                .ThenBy(a => a.rwLRC)
                .Select(a => a.a.r);

            // The list is materialised once so the regexes are not re-evaluated each time the grid
            // enumerates it. The sorting handler also expects a source that is an
            // IEnumerable<Runway>.
            xRadGridViewRunways.ItemsSource = runways.ToList();
            // The sorted order is built by hand rather than through a SortDescriptor. Setting the
            // state only shows the ascending arrow in the header, which keeps the next click's
            // Ascending/Descending cycle in step.
            xRunwayIdColumn.SortingState = Telerik.Windows.Controls.SortingState.Ascending;

            // Determine the parkings
            xRadGridViewParkings.ItemsSource = selectedAirport.Parkings;
            xRadGridViewParkings.SortDescriptors.Clear();
            xRadGridViewParkings.FilterDescriptors.Clear();
            xParkingNameColumn.SortingState = Telerik.Windows.Controls.SortingState.Ascending;

            // Determine the helipads
            xRadGridViewHelipads.ItemsSource = selectedAirport.Helipads;
            xRadGridViewHelipads.SortDescriptors.Clear();
            xRadGridViewHelipads.FilterDescriptors.Clear();
            xHelipadSurfaceColumn.SortingState = Telerik.Windows.Controls.SortingState.Ascending;

            // Determine the radio stations
            xRadGridViewRadioStations.SortDescriptors.Clear();
            xRadGridViewRadioStations.FilterDescriptors.Clear();
            xRadioStationsTypeColumn.SortingState = Telerik.Windows.Controls.SortingState.Ascending;

            // Determine numeric sorting for approaches
            xRadGridViewApproaches.SortDescriptors.Clear();
            xRadGridViewApproaches.FilterDescriptors.Clear();

            var approaches = selectedAirport.Approaches
                .Select(a => new { a, rwNr = Regex.Match(a.RunwayId, @"^\d*").Value.ToInt() })
                .Select(a => new { a, rwLRC = Regex.Match(a.a.RunwayId, @"\D*$").Value })
                .OrderBy(a => a.a.rwNr)
                .ThenBy(a => a.rwLRC)
                .Select(a => a.a.a);

            xRadGridViewApproaches.ItemsSource = approaches.ToList();
            xApproachRunwayIdColumn.SortingState = Telerik.Windows.Controls.SortingState.Ascending;

            // Select first approach item
            if (selectedAirport != null && xRadGridViewApproaches.Items.Count > 0)
            {
                // The first approach in display order is preselected, which in turn preselects its
                // first transition.
                xRadGridViewApproaches.SelectedItem = xRadGridViewApproaches.Items[0];
            }

            // Determine the transitions
            xRadGridViewTransitions.SortDescriptors.Clear();
            xRadGridViewTransitions.FilterDescriptors.Clear();
            xTransitionsFixIdColumn.SortingState = Telerik.Windows.Controls.SortingState.Ascending;
        }

        /// <summary>
        /// Fill the filter of the airport grid with the distinct values
        /// </summary>
        /// <param name="sender">the grid</param>
        /// <param name="e">GridViewDistinctValuesLoadingEventArgs</param>
        private void xRadGridViewAirportsDistinctValuesLoading(object sender, GridViewDistinctValuesLoadingEventArgs e)
        {
            var view = xRadGridViewAirports.ItemsSource as QueryableCollectionView;

            // Country and State use the grid's own distinct values; the true argument asks for
            // them across the whole source.
            if ((string)e.Column.Header == "Country" || (string)e.Column.Header == "State")
            {
                e.ItemsSource = xRadGridViewAirports.GetDistinctValues(e.Column, true, null);
            }
            else if ((string)e.Column.Header == "FTX Region")
            {
                // Override with only FTX Regions
                if (view != null)
                {
                    // Only airports flagged as FTX are used, so the region filter lists FTX
                    // regions only.
                    var airports = view.OfType<Airport>();
                    if (airports != null)
                    {
                        e.ItemsSource = airports
                            .Where(x => x.IsFtxAirport)
                            .Select(x => x.FtxRegion)
                            .Distinct();
                    }
                }
            }
            else if ((string)e.Column.Header == "Publisher" && view != null)
            {
                var airports = view.OfType<Airport>();
                if (airports != null)
                {
                    // Publishers named "None" are left out of the filter choices, and the names
                    // are listed alphabetically.
                    e.ItemsSource = airports
                        .Where(x => x.Publisher.Name != "None")
                        .Select(x => x.Publisher.Name)
                        .Distinct()
                        .OrderBy(x => x);
                }
            }
        }

        /// <summary>
        /// Sorting event on the runways
        /// </summary>
        /// <param name="sender">the grid</param>
        /// <param name="e">GridViewSortingEventArgs</param>
        private void xRadGridViewRunwaysSorting(object sender, GridViewSortingEventArgs e)
        {
            // If multiple sorting is pressed, try to cancel it
            if (e.IsMultipleColumnSorting)
            {
                // Only single-column sorting is supported here, because the hand-built order
                // cannot be combined with other sort descriptors.
                e.NewSortingState = Telerik.Windows.Controls.SortingState.None;
                e.Cancel = true;
                return;
            }

            // If the sorted column isn't the runway name column, let the grid do the sorting
            if (e.Column != xRunwayIdColumn)
            {
                return;
            }

            // Any descriptor the grid already holds would re-sort the hand-ordered list, so
            // descriptors are dropped and ordering rests only on the order of ItemsSource.
            xRadGridViewRunways.SortDescriptors.Clear();

            // Only a runway sequence can be sorted by RunwayId parts. For any other source, the
            // click is cancelled and nothing changes.
            if (!(e.DataControl.ItemsSource is IEnumerable<Runway> view))
            {
                e.Cancel = true;
                return;
            }

            // Clicks cycle None → Ascending → Descending → Ascending. The grid's own "back to
            // None" step is never used, so this column always stays sorted.
            if (e.OldSortingState == Telerik.Windows.Controls.SortingState.None)
            {
                e.NewSortingState = Telerik.Windows.Controls.SortingState.Ascending;
            }
            else if (e.OldSortingState == Telerik.Windows.Controls.SortingState.Ascending)
            {
                e.NewSortingState = Telerik.Windows.Controls.SortingState.Descending;
            }
            else
            {
                e.NewSortingState = Telerik.Windows.Controls.SortingState.Ascending;
            }

            // Same key as the initial load: leading digits as a number, then the trailing
            // non-digit suffix. The descending variant reverses both keys, so "27" comes before
            // "09R", which comes before "09L".
            var sortedAscending = view
                .Select(r => new { r, rwNr = Regex.Match(r.RunwayId, @"^\d*").Value.ToInt() })
                .Select(a => new { a, rwLRC = Regex.Match(a.r.RunwayId, @"\D*$").Value })
                .OrderBy(a => a.a.rwNr)
                .ThenBy(a => a.rwLRC)
                .Select(a => a.a.r);

            var sortedDescending = view
                .Select(r => new { r, rwNr = Regex.Match(r.RunwayId, @"^\d*").Value.ToInt() })
                .Select(a => new { a, rwLRC = Regex.Match(a.r.RunwayId, @"\D*$").Value })
                .OrderByDescending(a => a.a.rwNr)
                .ThenByDescending(a => a.rwLRC)
                .Select(a => a.a.r);

            // The grid's built-in sort is cancelled below, so replacing ItemsSource with the
            // ordered list is what actually reorders the rows.
            e.DataControl.ItemsSource = e.NewSortingState == Telerik.Windows.Controls.SortingState.Ascending ?
                sortedAscending.ToList() :
                sortedDescending.ToList();

            // Cancelling stops the grid from applying its own string sort on top of the list
            // assigned above. NewSortingState has already been set so the header arrow still
            // updates.
            e.Cancel = true;
        }

        /// <summary>
        /// Keep the selected helipad item and scroll it in view 
        /// </summary>
        /// <param name="sender">The helipad grid</param>
        /// <param name="e">SelectionChangeEventArgs</param>
        private void xRadGridViewHelipadsSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var currentItem = xRadGridViewHelipads.SelectedItem as Helipad;

            if (currentItem == null)
            {
                if (xRadGridViewHelipads.Items.Count > 0)
                {
                    // With no selection, the first row becomes current, but nothing is selected.
                    xRadGridViewHelipads.CurrentItem = xRadGridViewHelipads.Items[0];
                }
                return;
            }

            // Clear the filters if the selected item isn't shown in the grid
            if (!xRadGridViewHelipads.Items.Contains(currentItem))
            {
                xRadGridViewHelipads.FilterDescriptors.Clear();
            }

            xRadGridViewHelipads.CurrentItem = currentItem;
            xRadGridViewHelipads.ScrollIntoView(currentItem);
        }

        /// <summary>
        /// Keep the selected approach item and scroll it in view 
        /// </summary>
        /// <param name="sender">The approaches grid</param>
        /// <param name="e">SelectionChangeEventArgs</param>
        private void xRadGridViewApproachesSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (xRadGridViewApproaches.SelectedItem is Approach currentApproach)
            {
                // Clear the filters if the selected item isn't shown in the grid
                if (!xRadGridViewApproaches.Items.Contains(currentApproach))
                {
                    xRadGridViewApproaches.FilterDescriptors.Clear();
                }

                xRadGridViewApproaches.ScrollIntoView(currentApproach);

                // Auto select first transition
                if (xRadGridViewTransitions.Items.Count > 0)
                {
                    // The transition grid is expected to show the new approach's transitions, and
                    // its first row is picked.
                    xRadGridViewTransitions.SelectedItem = xRadGridViewTransitions.Items[0];
                }
            }
        }

        /// <summary>
        /// Keep the selected transition item and scroll it in view 
        /// </summary>
        /// <param name="sender">The transitions grid</param>
        /// <param name="e">SelectionChangeEventArgs</param>
        private void xRadGridViewTransitionsSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (xRadGridViewTransitions.SelectedItem is Transition currentTransition)
            {
                // Clear the filters if the selected item isn't shown in the grid
                if (!xRadGridViewTransitions.Items.Contains(currentTransition))
                {
                    xRadGridViewTransitions.FilterDescriptors.Clear();
                }

                xRadGridViewTransitions.ScrollIntoView(xRadGridViewTransitions.SelectedItem);
            }
        }

        /// <summary>
        /// Sorting event on the approaches
        /// </summary>
        /// <param name="sender">the grid</param>
        /// <param name="e">GridViewSortingEventArgs</param>
        private void xRadGridViewApproachesSorting(object sender, GridViewSortingEventArgs e)
        {
            // If multiple sorting is pressed, try to cancel it
            if (e.IsMultipleColumnSorting)
            {
                e.NewSortingState = Telerik.Windows.Controls.SortingState.None;
                e.Cancel = true;
                return;
            }

            // If the sorted column isn't the runway column, let the grid do the sorting
            if (e.Column != xApproachRunwayIdColumn)
            {
                return;
            }

            xRadGridViewApproaches.SortDescriptors.Clear();

            if (!(e.DataControl.ItemsSource is IEnumerable<Approach> view))
            {
                e.Cancel = true;
                return;
            }

            if (e.OldSortingState == Telerik.Windows.Controls.SortingState.None)
            {
                e.NewSortingState = Telerik.Windows.Controls.SortingState.Ascending;
            }
            else if (e.OldSortingState == Telerik.Windows.Controls.SortingState.Ascending)
            {
                e.NewSortingState = Telerik.Windows.Controls.SortingState.Descending;
            }
            else
            {
                e.NewSortingState = Telerik.Windows.Controls.SortingState.Ascending;
            }

            // Same two-key ordering as for runways, applied to each approach's RunwayId.
            var sortedAscending = view
                .Select(a => new { a, rwNr = Regex.Match(a.RunwayId, @"^\d*").Value.ToInt() })
                .Select(a => new { a, rwLRC = Regex.Match(a.a.RunwayId, @"\D*$").Value })
                .OrderBy(a => a.a.rwNr)
                .ThenBy(a => a.rwLRC)
                .Select(a => a.a.a);

            var sortedDescending = view
                .Select(a => new { a, rwNr = Regex.Match(a.RunwayId, @"^\d*").Value.ToInt() })
                .Select(a => new { a, rwLRC = Regex.Match(a.a.RunwayId, @"\D*$").Value })
                .OrderByDescending(a => a.a.rwNr)
                .ThenByDescending(a => a.rwLRC)
                .Select(a => a.a.a);

            // As with runways, the reordered list replaces the source and the grid's own sort is
            // cancelled below.
            e.DataControl.ItemsSource = e.NewSortingState == Telerik.Windows.Controls.SortingState.Ascending ?
                sortedAscending.ToList() :
                sortedDescending.ToList();

            e.Cancel = true;
        }

        private void xRadGridViewRunwaysSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var runway = xRadGridViewRunways.SelectedItem as Runway;
            if (runway == null)
            {
                // Nothing selected, so select first
                if (xRadGridViewRunways.Items.Count > 0)
                {
                    xRadGridViewRunways.CurrentItem = xRadGridViewRunways.Items[0];
                }
                return;
            }

            // Clear the filters if the selected item isn't shown in the grid
            if (!xRadGridViewRunways.Items.Contains(runway))
            {
                xRadGridViewRunways.FilterDescriptors.Clear();
            }

            xRadGridViewRunways.CurrentItem = runway;
            xRadGridViewRunways.ScrollIntoView(runway);

            if (xRadGridViewApproaches.ItemsSource is IEnumerable<Approach> approaches && approaches.Any())
            {
                // The first approach on the same RunwayId is selected. If no approach matches, the
                // selection becomes null.
                xRadGridViewApproaches.SelectedItem = approaches.FirstOrDefault(x => x.RunwayId == runway.RunwayId);

            }
        }

        private void xRadGridViewParkingsSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var parking = xRadGridViewParkings.SelectedItem as Parking;
            if (parking == null)
            {
                // Nothing selected, so select first
                if (xRadGridViewParkings.Items.Count > 0)
                {
                    xRadGridViewParkings.CurrentItem = xRadGridViewParkings.Items[0];
                }
                return;
            }

            // Clear the filters if the selected item isn't shown in the grid
            if (!xRadGridViewParkings.Items.Contains(parking))
            {
                xRadGridViewParkings.FilterDescriptors.Clear();
            }

            xRadGridViewParkings.CurrentItem = parking;
            xRadGridViewParkings.ScrollIntoView(parking);
        }

        /// <summary>
        /// Select first item at start
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xRadGridViewHelipadsTargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Fires whenever the bound source updates, so the first helipad is reselected each
            // time.
            if (xRadGridViewHelipads.Items.Count > 0)
            {
                xRadGridViewHelipads.SelectedItem = xRadGridViewHelipads.Items[0];
            }
        }

        /// <summary>
        /// Select first item at start
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xRadGridViewTransitionsTargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (xRadGridViewTransitions.Items.Count > 0)
            {
                xRadGridViewTransitions.SelectedItem = xRadGridViewTransitions.Items[0];
            }
        }

        /// <summary>
        /// Scroll to selected item after filtering
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xRadGridViewAirportsTargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Filtering may move the selected airport, so it is scrolled back into view.
            if (xRadGridViewAirports.SelectedItem != null)
            {
                xRadGridViewAirports.ScrollIntoView(xRadGridViewAirports.SelectedItem, null);
            }
        }

        private void xRadGridViewRadioStationsSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var radioStation = xRadGridViewRadioStations.SelectedItem as RadioStation;
            if (radioStation == null)
            {
                return;
            }

            // Clear the filters if the selected item isn't shown in the grid
            if (!xRadGridViewRadioStations.Items.Contains(radioStation))
            {
                xRadGridViewRadioStations.FilterDescriptors.Clear();
            }

            xRadGridViewRadioStations.ScrollIntoView(xRadGridViewRadioStations.SelectedItem);
        }

        private void xRadGridViewAirportsRowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            if (sender is RadGridView grid)
            {
                // After an edit, the items are refreshed and the grid is rebound so sorting,
                // filtering and grouping reflect the changed value.
                grid.Items.Refresh();
                grid.Rebind();
            }
        }

        private void RadComboBoxDropDownOpened(object sender, EventArgs e)
        {
            // While a combo box dropdown is open, captured dragging is disabled on every airport
            // row. Otherwise, mouse actions inside the dropdown could start a row drag.
            foreach (GridViewRow row in xRadGridViewAirports.ChildrenOfType<GridViewRow>())
            {
                row.SetValue(Telerik.Windows.DragDrop.DragDropManager.AllowCapturedDragProperty, false);
            }
        }

        private void RadComboBoxDropDownClosed(object sender, EventArgs e)
        {
            // Row dragging is re-enabled when the dropdown closes. It must stay paired with the
            // opened handler.
            foreach (GridViewRow row in xRadGridViewAirports.ChildrenOfType<GridViewRow>())
            {
                row.SetValue(Telerik.Windows.DragDrop.DragDropManager.AllowCapturedDragProperty, true);
            }

        }

        // Only allow editing when the publisher of the airport can be edited
        private void xRadGridViewAirportsBeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            // Editing is allowed only on Airport rows whose publisher is editable. Any other row
            // cancels the edit.
            var item = e.Row.Item as Airport;
            if (item == null || !item.CanEditPublisher)
            {
                e.Cancel = true;
            }
        }


    }
}
