/*
 * Connects the main ribbon window to the application's messenger, so that each message type
 * becomes a UI action on panes, filter boxes, the taskbar progress indicator or the backstage. The
 * constructor registers every handler before InitializeComponent. It applies one-shot startup
 * flags from the settings, then registers a named clip geometry and a grid persistence provider,
 * and outside the designer loads settings and attaches menu events. Busy messages feed a counter
 * that enables or disables floating tool windows. Pane state changes give a newly floated pane a
 * remembered per-type size and centre it, and the tool window's SizeChanged handler records those
 * sizes.
 */
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shell;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Persistence.Services;

namespace DorneZa.SimLauncherX
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : RadRibbonWindow
    {
        private bool checkForUpdate = true;
        private bool mapOnly = true;
        private bool instrumentsOnly = true;
        private bool radioStackOnly = true;
        private bool g1000Only = true;
        /// <summary>
        /// Registered under the name "xPaneOnlyClipGeometry" right after InitializeComponent, so
        /// XAML and code can find this geometry by name.
        /// </summary>
        private System.Windows.Media.RectangleGeometry rectGeometry = new System.Windows.Media.RectangleGeometry();
        /// <summary>
        /// Per pane type, the last size a floating tool window had. ToolWindowSizeChanged writes it
        /// and xRadDockingPaneStateChange reads it when a pane floats again.
        /// </summary>
        private Dictionary<PaneTypes, Size> floatingPaneSizes = new Dictionary<PaneTypes, Size>();
        private Size propertyPaneFloatingSize = new Size(0, 0);
        private bool isMiniMapExpanded = true;
        private bool footerVisible = true;
        private RadMenuItem qatFlyNowMenuItem = new RadMenuItem();
        private RadMenuItem qatSaveMenuItem = new RadMenuItem();
        private RadMenuItem qatUndoMenuItem = new RadMenuItem();
        private RadMenuItem qatCenterOnFlightMenuItem = new RadMenuItem();
        private RadMenuItem qatCenterOnUserAircraftMenuItem = new RadMenuItem();
        private RadMenuItem qatMapOnlyMenuItem = new RadMenuItem();
        private RadMenuItem qatInstrumentsOnlyMenuItem = new RadMenuItem();
        private RadMenuItem qatG1000OnlyMenuItem = new RadMenuItem();
        private RadMenuItem qatRadioStackOnlyMenuItem = new RadMenuItem();
        private RadMenuItem qatAlwaysOnTopMenuItem = new RadMenuItem();
        /// <summary>
        /// Its IsChecked state decides, together with Vm.AutoConnect, whether the quick access
        /// restart SimConnect button is shown.
        /// </summary>
        private RadMenuItem qatRestartSimConnectMenuItem = new RadMenuItem();
        private RadMenuItem qatCheckForUpdateMenuItem = new RadMenuItem();

        private bool firstStart = true;

        /// <summary>
        /// Initializes a new instance of the MainView class.
        /// </summary>
        public MainView()
        {
            // The taskbar shows indeterminate progress from the start until a BusyStatusMessage
            // sets an explicit state and value.
            TaskbarItemInfo = new TaskbarItemInfo()
            {
                ProgressState = TaskbarItemProgressState.Indeterminate
            };

            Messenger.Default.Register<FlightChangedMessage>(this, (message) => {
                // CheckBeginInvokeOnUI runs the action at once on the UI thread and queues it to
                // the dispatcher otherwise, so a sender on any thread may clear the filters.
                DispatcherHelper.CheckBeginInvokeOnUI(() => {
                    xAircraftFilter.Value = null;
                    xAirportFilter.Value = null;
                });
            });

            Messenger.Default.Register<ScrollAirportsToTopMessage>(this, (message) => {
                // Handlers are registered before InitializeComponent, so a message delivered
                // earlier would find this named element still null.
                if(xAirportsScrollViewer != null)
                {
                    xAirportsScrollViewer.ScrollToVerticalOffset(0);
                }
            });

            Messenger.Default.Register<BusyChangedMessage>(this, SetBusy);
            Messenger.Default.Register<NoSimulatorFoundMessage>(this, OpenOptions);

            Messenger.Default.Register<BusyStatusMessage>(this, (message) =>
            {
                TaskbarItemInfo.ProgressState = message.State;
                TaskbarItemInfo.ProgressValue = message.ProgressValue;
            });

            Messenger.Default.Register<BusyOverlayMessage>(this, (message) =>
            {
                TaskbarItemInfo.Overlay = message.Overlay;
            });

            Messenger.Default.Register<ShowPdfMessage>(this, (message) => 
            {
                xPdfViewerPane.IsHidden = false;
                xRadDocking.ActivePane = xPdfViewerPane;
            });

            Messenger.Default.Register<ActivatePaneMessage>(this, ActivatePaneReceived);

            Messenger.Default.Register<ApplicationSessionEndingMessage>(this, (message) => {
                // A session ending goes through the same path as closing the window, with null
                // event arguments.
                RadRibbonWindowClosing(this, null);
            });

            Messenger.Default.Register<GetMainWindowHandleMessage>(this, (message) => {
                // The requester gets the native window handle of the element named window through
                // its callback.
                message.Action(new WindowInteropHelper(window).Handle);
            });

            Messenger.Default.Register<ClearIcaoIdSearchBoxMessage>(this, (message) => 
            {
                xIcaoIdTextInput.Value = null;
                xIcaoIdTextInput.Focus();
            });

            Messenger.Default.Register<ClearAirportFiltersMessage>(this, (message) => 
            {
                xAirportFilter.Value = null;
            });

            Messenger.Default.Register<ClearAircraftFiltersMessage>(this, (message) => 
            {
                xAircraftFilter.Value = null;
            });

            Messenger.Default.Register<MapOnlyModeChangedMessage>(this, (message) => 
            {
                RadPane pane = xMapPane;

                // Without the pane the message is ignored.
                if(pane == null)
                {
                    return;
                }

                if(!pane.IsFloating)
                {
                    // Toggles the checkbox only while the pane is docked. IsChecked must be
                    // non-null here, because Nullable.Value throws on null.
                    xMapOnly.IsChecked = !xMapOnly.IsChecked.Value;
                }
                else
                {
                    AlertDialog.Alert("Before you can switch to map only mode, you have to dock the window first.");
                }
            });

            Messenger.Default.Register<InstrumentsOnlyMessage>(this, (message) => 
            {
                RadPane pane = xInstrumentsPane;

                if(pane == null)
                {
                    return;
                }

                if (!pane.IsFloating)
                {
                    xInstrumentsOnly.IsChecked = !xInstrumentsOnly.IsChecked.Value;
                }
                else
                {
                    AlertDialog.Alert("Before you can switch to instruments only mode, you have to dock the window first.");
                }
            });

            Messenger.Default.Register<G1000OnlyMessage>(this, (message) => 
            {
                // The toggle is ignored unless the G1000 view model reports ShowG1000. The locator
                // resource must be a ViewModelLocator, or the cast yields null and the access
                // throws.
                if((Application.Current.Resources["Locator"] as ViewModelLocator).G1000.ShowG1000 == false)
                {
                    return;
                }

                RadPane pane = xG1000Pane;

                if (pane == null)
                {
                    return;
                }

                if (!pane.IsFloating)
                {
                    xG1000Only.IsChecked = !xG1000Only.IsChecked.Value;
                }
                else
                {
                    AlertDialog.Alert("Before you can switch to G1000 only mode, you have to dock the window first.");
                }
            });

            Messenger.Default.Register<RadioStackOnlyMessage>(this, (message) => 
            {
                RadPane pane = xRadioStackPane;

                if (pane == null)
                {
                    return;
                }

                if (!pane.IsFloating)
                {
                    xRadioStackOnly.IsChecked = !xRadioStackOnly.IsChecked.Value;
                }
                else
                {
                    AlertDialog.Alert("Before you can switch to radio stack only mode, you have to dock the window first.");
                }
            });

            Messenger.Default.Register<SearchMessage>(this, (message) => 
            {
                // Focuses the first visible search box in this fixed order. If none is visible,
                // nothing happens.
                if (xIcaoIdTextInput.IsVisible)
                {
                    xIcaoIdTextInput.Focus();
                }
                else if(xFlightFilter.IsVisible)
                {
                    xFlightFilter.Focus();
                }
                else if(xFlightPlanFilter.IsVisible)
                {
                    xFlightPlanFilter.Focus();
                }
                else if (xAircraftFilter.IsVisible)
                {
                    xAircraftFilter.Focus();
                }
                else if (xAirportFilter.IsVisible)
                {
                    xAirportFilter.Focus();
                }
            });

            Messenger.Default.Register<PaneHeaderMessage>(this, (message) => 
            {
                // Only the PDF and image viewer panes take a title from this message, and other
                // pane types are ignored.
                if(message.PaneType == PaneTypes.PdfViewer)
                {
                    xPdfViewerPane.Title = message.Title;
                }
                else if(message.PaneType == PaneTypes.ImageViewer)
                {
                    xImageViewerPane.Title = message.Title;
                }
            });

            Messenger.Default.Register<RequestDisplayIndicesMessage>(this, (message) =>
            {
                // The sequence is lazy and is evaluated when the callback enumerates it. Items
                // without a generated container, such as virtualized ones, give null and are
                // dropped by OfType<Tile>.
                message.Action(xLaunchTileList.Items.Cast<object>().Select(x => xLaunchTileList.ItemContainerGenerator.ContainerFromItem(x)).OfType<Tile>());
            });

            Messenger.Default.Register<AutoConnectChangedMessage>(this, (message) => 
            {
                if(xQatRestartSimConnect != null && qatRestartSimConnectMenuItem != null && Vm != null)
                {
                    // The button is visible only when auto connect is on and its quick access menu
                    // item is checked. Otherwise it collapses.
                    xQatRestartSimConnect.Visibility = Vm.AutoConnect && qatRestartSimConnectMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                }
            });

            // The reset request is consumed here. The flag is cleared so the layout and the
            // window size are reset on this start only.
            if (Settings.Default.ResetLayout)
            {
                resetLayout = true;
                Settings.Default.ResetLayout = false;
                Settings.Default.WindowBounds = string.Empty;
                Settings.Default.WindowState = false;
            }

            if (Settings.Default.UpdateSettings)
            {
                // Upgrade copies the values from the previous application version's settings. The
                // flag is then cleared so this happens on one start only.
                Settings.Default.Upgrade();
                Settings.Default.UpdateSettings = false;
            }

            // Saving before InitializeComponent persists the cleared flags, so the reset and the
            // upgrade are not repeated even if later startup steps fail.
            Settings.Default.Save();
            
            InitializeComponent();

            RegisterName("xPaneOnlyClipGeometry", rectGeometry);

            // Lets the Telerik persistence framework save and restore RadGridView state through
            // the custom property provider.
            ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadGridView), new GridViewCustomPropertyProvider());

            // In the designer the settings and menu events are not touched.
            if(DesignerProperties.GetIsInDesignMode(this) == false)
            {
                LoadSettings();
                AttachMenuEvents();
            }

            Closing += RadRibbonWindowClosing;
        }

        /// <summary>
        /// Opens the ribbon backstage with the Options tab selected, so the user can configure a
        /// simulator.
        /// </summary>
        private void OpenOptions(NoSimulatorFoundMessage message)
        {
            rvMain.IsBackstageOpen = true;
            xOptions.IsSelected = true;
        }

        /// <summary>
        /// Runs on the UI thread, so the counter is only changed there. Example: two busy messages
        /// give 2, and one idle message gives 1, which keeps the tool windows disabled. The second
        /// idle message gives 0 and re-enables them. Extra idle messages drive the count negative,
        /// which still counts as enabled.
        /// </summary>
        private void SetBusy(BusyChangedMessage message)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if(message.IsBusy)
                {
                    busyCount++;
                }
                else
                {
                    busyCount--;
                }

                if(xRadDocking != null)
                {
                    foreach (RadPane pane in xRadDocking.Panes)
                    {
                        // Only panes hosted in a floating ToolWindow are affected, and docked
                        // panes have no such parent.
                        ToolWindow window = pane.ParentOfType<ToolWindow>();

                        if (window != null)
                        {
                            window.IsEnabled = busyCount <= 0;
                        }
                    }
                }
            });
        }

        private void xRadDockingPaneStateChange(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            RadPane pane = e.OriginalSource as RadPane;
            
            // Skipped while a layout is loading, so restored floating windows keep their loaded
            // size and position.
            if(pane != null && !loadingLayout)
            {
                PaneTypes paneType = GetPaneTypeByName(pane);

                if (pane.IsFloating)
                {
                    ToolWindow window = GetToolWindow(pane);

                    if (window != null)
                    {
                        // A pane type floated for the first time gets 400 by 400. After that it
                        // gets the last size recorded for that type.
                        if(floatingPaneSizes.ContainsKey(paneType))
                        {
                            window.Width = floatingPaneSizes[paneType].Width;
                            window.Height = floatingPaneSizes[paneType].Height;
                        }
                        else
                        {
                            window.Width = 400;
                            window.Height = 400;
                        }

                        if(this.window != null)
                        {
                            // Centres the tool window on the main window. Example: a main window
                            // at Left 100 and Width 1200 with a 400 wide tool window gives Left =
                            // 100 + (1200 - 400) / 2 = 500.
                            window.Left = this.window.Left + (this.window.Width - window.Width) / 2;
                            window.Top = this.window.Top + (this.window.Height - window.Height) / 2;
                        }

                        // The Tag is set once to the pane, so ToolWindowSizeChanged can map the
                        // window back to its pane type.
                        if(window.Tag == null)
                        {
                            window.Tag = pane;
                        }

                        window.SizeChanged += ToolWindowSizeChanged;
                    }
                    
                    // Lets the floating pane be docked again by dragging it.
                    pane.MakeFloatingDockable();
                }
            }
        }

        /// <summary>
        /// Each resize overwrites the stored size for the pane type with the window's actual size,
        /// and the pane state handler reuses it the next time that pane floats.
        /// </summary>
        private void ToolWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ToolWindow window = sender as ToolWindow;

            if(window != null)
            {
                RadPane pane = window.Tag as RadPane;

                if (pane != null)
                {
                    floatingPaneSizes[GetPaneTypeByName(pane)] = new Size(window.ActualWidth, window.ActualHeight);
                }
            }
        }

        /// <summary>
        /// Looks for an ancestor ToolWindow first. Failing that, it walks the Parent chain pane,
        /// RadPaneGroup, RadSplitContainer, ToolWindow. That chain throws if an intermediate parent
        /// is null or of another type, and it returns null if the last parent is not a ToolWindow.
        /// </summary>
        private ToolWindow GetToolWindow(RadPane pane)
        {
            ToolWindow window = pane.ParentOfType<ToolWindow>();

            if(window == null)
            {
                window = (((pane.Parent as Telerik.Windows.Controls.RadPaneGroup).Parent as Telerik.Windows.Controls.RadSplitContainer).Parent as ToolWindow);
            }

            return window;
        }

        private void xRadDockingLayoutChangeEnded(object sender, EventArgs e)
        {
            
        }

        private void xRadDockingLayoutChangeStarted(object sender, EventArgs e)
        {
            
        }
    }
}
