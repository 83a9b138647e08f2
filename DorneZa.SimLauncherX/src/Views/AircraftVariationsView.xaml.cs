/*
 * Drives a WPF view that shows aircraft variations either in a Telerik grid or in a tile view, and
 * fades between the two. The constructor subscribes to MVVM Light messenger messages, so flight
 * changes, filter clearing, view toggling, custom-filter changes, pane activation, "show all" and
 * Excel export are all handled here. Sorting and filter resets go through ResetSorting, which
 * first calls ResetAircraftFilters. The selection handlers of both views point the reference and
 * checklist text boxes at the selected variation's documents and keep it scrolled into view.
 * Binding-update events mark the view model dirty or scroll back to the selection.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Properties;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace DorneZa.SimLauncherX.Views
{
  /// <summary>
  /// Interaction logic for AircraftVariationsView.xaml
  /// </summary>
  public partial class AircraftVariationsView
  {
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Casts DataContext on every access, so it is null until a DataContext is set; the handlers
    /// check for that before using it.
    /// </summary>
    public ViewModel.AircraftVariationsViewModel Vm => (ViewModel.AircraftVariationsViewModel)DataContext;
    /// <summary>
    /// Holds the variation last selected in either view; it is assigned through an `as` cast, so it
    /// becomes null when the selected item is not an AircraftVariation.
    /// </summary>
    private AircraftVariation selectedVariation = new AircraftVariation();

    public AircraftVariationsView()
    {
      InitializeComponent();

      Messenger.Default.Register<FlightChangedMessage>(this,
        message =>
        {
          // If the new flight's variation is already among the grid's items, the current sorting
          // and filters are kept; a missing flight, aircraft or variation, or one that is not
          // listed, falls through to the reset.
          if (message.NewFlight != null && message.NewFlight.Aircraft != null &&
              message.NewFlight.Aircraft.Variation != null &&
               xRadGridView.Items.Contains(message.NewFlight.Aircraft.Variation))
            return;

          // Runs ResetSorting at once when already on the UI thread, otherwise queues it on the
          // dispatcher, because the grid may only be touched from the UI thread.
          DispatcherHelper.CheckBeginInvokeOnUI(ResetSorting);
        });

      // Even the initial choice from the saved setting goes through the half-second fade.
      SelectTileOrListView(Settings.Default.ShowAircraftGridView);

      Messenger.Default.Register<ShowAircraftGridViewMessage>(this,
        message =>
        {
          SelectTileOrListView(message.ShowGridView);
        });

      Messenger.Default.Register<CustomFilterChangedMessage>(this,
        message =>
        {
          // Other grids send the same message type, so only messages carrying this grid are
          // handled.
          if (message.Grid != null && message.Grid == xRadGridView)
          {
            if (xRadGridView.SelectedItem != null)
              xRadGridView.ScrollIntoView(xRadGridView.SelectedItem, null);
            // Any filter text other than empty or whitespace counts as an active custom filter.
            if (Vm != null)
              Vm.HasCustomFilter = !string.IsNullOrWhiteSpace(message.FilterValue);
          }
        });

      Messenger.Default.Register<PaneActivatedMessage>(this,
        message =>
        {
          if (message.NewPane == PaneTypes.Aircraft)
            xAircraftTabControl.Focus();
        });

      Messenger.Default.Register<ClearAircraftFiltersMessage>(this,
        _ => ResetSorting());

      Messenger.Default.Register<ExportAircraftToExcelMessage>(this,
        _ =>
        {
          // Configure save file dialog box
          var dlg = new CommonSaveFileDialog
          {
            ShowPlacesList = true,
            Title = "Export aircraft list to Excel",
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            DefaultExtension = ".xlsx",
            AddToMostRecentlyUsedList = true,
            AlwaysAppendDefaultExtension = true,
            DefaultFileName = Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                $"SimLauncherX_Aircraft_ {DateTime.Now:yy-MM-dd HH-mm-ss}")
          };
          // The default file name carries a timestamp, so repeated exports get distinct names.
          dlg.Filters.Add(new CommonFileDialogFilter("Excel file", "*.xlsx"));

          // Show save file dialog box
          if (dlg.ShowDialog() == CommonFileDialogResult.Ok)
          {
            // The grid is written out as CSV first and re-imported, so the spreadsheet model gets
            // the same columns and values the grid shows; the temporary file is deleted whether or
            // not the export succeeds.
            var tempFileName = Path.GetTempFileName();
            try
            {
              // Passing false for the append flag overwrites the temporary file rather than
              // appending to it.
              using (var w = new StreamWriter(tempFileName, false))
              {
                w.Write(xRadGridView.ToCsv());
                w.Close();
              }
              // The first CSV row is taken as the header row, so the workbook gets the grid's
              // column titles as its first row.
              IWorkbookFormatProvider importer = new CsvFormatProvider
              {
                Settings =
                {
                  Delimiter = ',',
                  HasHeaderRow = true
                }
              };
              Workbook workbook;
              using (var stream = new FileStream(tempFileName, FileMode.Open))
              {
                workbook = importer.Import(stream);
              }

              IWorkbookFormatProvider fileFormatProvider = new XlsxFormatProvider();
              // FileMode.Create replaces any existing file chosen in the dialog.
              using (var stream = new FileStream(dlg.FileName, FileMode.Create))
              {
                fileFormatProvider.Export(workbook, stream);
              }
            }
            catch (Exception ex)
            {
              // A failure is only logged; the user sees no message and may be left with a partial
              // file.
              logger.Error($"Export of aircraft list to Excel failed: {ex}");
            }
            finally
            {
              // Runs in finally, so the temporary CSV is removed after both success and failure.
              File.Delete(tempFileName);
            }
          }
        });
      Messenger.Default.Register<ShowAllAircraftVariationsMessage>(this,
        _ =>
        {
          // Sends an UpdateCustomFilterMessage that names this view and its grid.
          Messenger.Default.Send(new UpdateCustomFilterMessage(this, xRadGridView));
        });
    }

    /// <summary>
    /// Clears the filters, then sets a three-level ascending sort; the order of the Add calls sets
    /// priority: manufacturer first, then type within a manufacturer, then variation within a type.
    /// </summary>
    private void ResetSorting()
    {
      ResetAircraftFilters();
      xRadGridView.SortDescriptors.Clear();
      xRadGridView.SortDescriptors.Add(new SortDescriptor
      {
        Member = "UiManufacturer",
        SortDirection = ListSortDirection.Ascending
      });
      xRadGridView.SortDescriptors.Add(new SortDescriptor
      {
        Member = "UiType",
        SortDirection = ListSortDirection.Ascending
      });
      xRadGridView.SortDescriptors.Add(new SortDescriptor
      {
        Member = "UiVariation",
        SortDirection = ListSortDirection.Ascending
      });
    }

    /// <summary>
    /// Removes every filter descriptor except the custom one, which is kept as the same instance
    /// with its value emptied. It does nothing when ItemsSource is not a QueryableCollectionView.
    /// </summary>
    private void ResetAircraftFilters()
    {
      var queryableCollectionView = xRadGridView.ItemsSource as QueryableCollectionView;
      if (queryableCollectionView == null)
        return;
      // The custom descriptor has to be captured before Clear, or it would be lost along with the
      // others.
      var customFilter = queryableCollectionView.FilterDescriptors.FirstOrDefault(x => x is CustomFilterDescriptor) as
        CustomFilterDescriptor;
      queryableCollectionView.FilterDescriptors.Clear();
      if (customFilter != null)
      {
        customFilter.FilterValue = string.Empty;
        queryableCollectionView.FilterDescriptors.Add(customFilter);        
      }
    }

    /// <summary>
    /// Fades the view being hidden to opacity 0 over 0.5 s. When that finishes, it collapses that
    /// view, shows the other one and fades it in to 1 over 0.5 s, so a switch takes about one
    /// second.
    /// </summary>
    private void SelectTileOrListView(bool showGridView)
    {
      var animation = new DoubleAnimation
      {
        Duration = TimeSpan.FromSeconds(.5),
        To = 0d
      };
      var onAnimation = new DoubleAnimation
      {
        Duration = TimeSpan.FromSeconds(.5),
        To = 1d
      };
      if (showGridView)
      {
        animation.Completed += (s, e) =>
        {
          // Passing null removes the animation, which would otherwise keep overriding the local
          // Opacity value set next.
          xRadTileView.BeginAnimation(OpacityProperty, null);
          xRadTileView.Opacity = 0d;
          xRadTileView.Visibility = Visibility.Collapsed;
          xRadGridView.Visibility = Visibility.Visible;
          // The fade-in handler likewise removes its animation and pins Opacity at 1, so later
          // local changes to Opacity still take effect.
          onAnimation.Completed += (s1, e1) =>
          {
            xRadGridView.BeginAnimation(OpacityProperty, null);
            xRadGridView.Opacity = 1d;
          };
          xRadGridView.BeginAnimation(OpacityProperty, onAnimation);
          if (xRadGridView.SelectedItem != null)
            xRadGridView.ScrollIntoViewAsync(xRadGridView.SelectedItem, null);
        };
        xRadTileView.BeginAnimation(OpacityProperty, animation);
      }
      else
      {
        animation.Completed += (s, e) =>
        {
          xRadGridView.BeginAnimation(OpacityProperty, null);
          xRadGridView.Opacity = 0d;
          xRadGridView.Visibility = Visibility.Collapsed;
          xRadTileView.Visibility = Visibility.Visible;
          onAnimation.Completed += (s1, e1) =>
          {
            xRadTileView.BeginAnimation(OpacityProperty, null);
            xRadTileView.Opacity = 1d;
          };
          xRadTileView.BeginAnimation(OpacityProperty, onAnimation);
          if (xRadTileView.SelectedItem != null)
            xRadTileView.BringIntoView(xRadTileView.SelectedItem);
        };
        xRadGridView.BeginAnimation(OpacityProperty, animation);
      }
    }

    private void xRadGridViewSelectionChanged(object sender, SelectionChangeEventArgs e)
    {
      // A selected item is scrolled to and its documents are shown. When the selection was cleared
      // instead, the grid scrolls to the item just deselected, and the text boxes keep their
      // documents.
      if (xRadGridView.SelectedItem != null)
      {
        xRadGridView.ScrollIntoViewAsync(xRadGridView.SelectedItem, null);
        selectedVariation = xRadGridView.SelectedItem as AircraftVariation;
        if (selectedVariation != null)
        {
          xReferenceTextBox.Document = selectedVariation.ReferenceProxy;
          xChecklistTextBox.Document = selectedVariation.ChecklistProxy;
        }
      }
      else if (e.RemovedItems.Any() && e.RemovedItems[0] != null)
        xRadGridView.ScrollIntoViewAsync(e.RemovedItems[0], null);
    }

    private void xRadTileViewSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      // Any exception while reacting to a tile selection is swallowed, so the tile view never
      // propagates it.
      try
      {

        if (xRadTileView.SelectedItem != null)
        {
          xRadTileView.BringIntoView(xRadTileView.SelectedItem);
          selectedVariation = xRadTileView.SelectedItem as AircraftVariation;
          if (selectedVariation != null)
          {
            xReferenceTextBox.Document = selectedVariation.ReferenceProxy;
            xChecklistTextBox.Document = selectedVariation.ChecklistProxy;
          }
        }
        else if (e.RemovedItems.Count > 0 && e.RemovedItems[0] != null)
          xRadTileView.BringIntoView(e.RemovedItems[0]);
      }
      catch
      {
      }
    }

    private void xSourceUpdated(object sender, DataTransferEventArgs e)
    {
      // Any binding transfer from target to source counts as an edit and marks the view model
      // dirty.
      if (Vm != null)
        Vm.IsDirty = true;
    }

    private void xAircraftTabControlSelectionChanged(object sender, RadSelectionChangedEventArgs e)
    {
      // The flag is true only while the selected tab is the one named xAircraftSelectTab.
      if (xAircraftTabControl.SelectedItem != null && Vm != null)
        Vm.IsAircraftSelectTabSelected =
                      (xAircraftTabControl.SelectedItem as RadTabItem).Name == "xAircraftSelectTab";
    }

    private void xRadGridViewTargetUpdated(object sender, DataTransferEventArgs e)
    {
      // Keeps the selected row visible after a binding pushes new data into the grid.
      if (xRadGridView.SelectedItem != null)
        xRadGridView.ScrollIntoView(xRadGridView.SelectedItem, null);
    }

    private void xRadGridViewFiltered(object sender, GridViewFilteredEventArgs e)
    {
      // Filtering can move or hide rows, so the grid scrolls back to the selection afterwards if
      // one remains.
      if (xRadGridView.SelectedItem != null)
        xRadGridView.ScrollIntoView(xRadGridView.SelectedItem, null);
    }

    private void xRadTileView_TargetUpdated(object sender, DataTransferEventArgs e)
    {
    }
  }
}
