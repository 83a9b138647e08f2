/*
 * Keeps the main window's docking layout and ribbon in step with the active pane, and stores the
 * layout between runs. When the active pane changes, the matching contextual ribbon group is
 * switched on and a PaneActivatedMessage goes out through the MVVM Light messenger. Layouts are
 * written to and read from the user's isolated store for this assembly. Floating pane sizes are
 * kept in a floatingPaneSizes dictionary and persisted to an XML file under the Personal folder.
 * Restart(true) sets restartingToDefault before calling Shutdown, so the Closing handler then
 * skips saving settings.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO.IsolatedStorage;
using System.Threading.Tasks;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Persistence.Storage;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.SimLauncherX.Properties;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : Telerik.Windows.Controls.RadRibbonWindow
    {
        /// <summary>
        /// Clears all fourteen contextual groups first, then turns on at most one, so no earlier
        /// group stays lit when the new pane has no group of its own.
        /// </summary>
        void xRadDockingActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
        {
            // A null new pane returns before anything is cleared, so the groups keep their state
            // and no message is sent.
            if (e.NewPane == null)
                return;

            MapGroup.IsActive = false;
            FlightGroup.IsActive = false;
            FlightPlanGroup.IsActive = false;
            ProfileGroup.IsActive = false; 
            AircraftGroup.IsActive = false; 
            FuelPayloadGroup.IsActive = false; 
            SystemsGroup.IsActive = false; 
            AirportsGroup.IsActive = false; 
            TimeGroup.IsActive = false; 
            WeatherGroup.IsActive = false; 
            RadioStackGroup.IsActive = false; 
            LaunchGroup.IsActive = false; 
            InstrumentsGroup.IsActive = false; 
            G1000Group.IsActive = false;

            // Holds the type of the pane being left, or Unkown when there was none. Every message
            // below carries it.
            var oldType = GetPaneTypeByName(e.OldPane);
            var s = String.Empty;

            // An "only" flag overrides the pane that actually became active, checked in this
            // order. For example, with instrumentsOnly set and xFlightsPane activated,
            // InstrumentsGroup lights and the message says PaneTypes.Instruments, yet it still
            // carries e.NewPane, which is the flights pane.
            if (mapOnly)
                s  = "xMapPane";
            else if (instrumentsOnly)
                s = "xInstrumentsPane";
            else if (radioStackOnly)
                s = "xRadioStackPane";
            else if (g1000Only)
                s = "xG1000Pane";

            else
                s = e.NewPane.Name;
                
            // Matching is by exact, case-sensitive pane name. Names not listed, such as
            // xPositionPane or xFpsPane, leave every group off and send nothing.
            switch (s)
            {
                case "xMapPane":
                    MapGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Map, e.NewPane));
                    break;
                case "xFlightsPane":
                    FlightGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Flights, e.NewPane));
                    break;
                case "xFlightPlansPane":
                    FlightPlanGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.FlightPlans, e.NewPane));
                    break;
                case "xProfilesPane":
                    ProfileGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Profiles, e.NewPane));
                    break;
                case "xAircraftPane":
                    AircraftGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Aircraft, e.NewPane));
                    break;
                case "xFuelPayloadPane":
                    FuelPayloadGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.FuelPayload, e.NewPane));
                    break;
                case "xSystemsPane":
                    SystemsGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Systems, e.NewPane));
                    break;
                case "xAirportsPane":
                    AirportsGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Airports, e.NewPane));
                    break;
                case "xTimePane":
                    TimeGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Time, e.NewPane));
                    break;
                case "xWeatherPane":
                    WeatherGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Weather, e.NewPane));
                    break;
                // The properties, PDF viewer and image viewer panes send a message but have no
                // ribbon group to activate.
                case "xPropertiesPane":
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Properties, e.NewPane));
                    break;
                case "xPdfViewerPane":
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.PdfViewer, e.NewPane));
                    break;
                case "xImageViewerPane":
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.ImageViewer, e.NewPane));
                    break;
                case "xRadioStackPane":
                    RadioStackGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.RadioStack, e.NewPane));
                    break;
                case "xLaunchPane":
                    LaunchGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Launch, e.NewPane));
                    break;
                case "xInstrumentsPane":
                    InstrumentsGroup.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.Instruments, e.NewPane));
                    break;
                case "xG1000Pane":
                    G1000Group.IsActive = true;
                    Messenger.Default.Send<PaneActivatedMessage>(new PaneActivatedMessage(this, oldType, PaneTypes.G1000, e.NewPane));
                    break;
            }
        }

        /// <summary>
        /// A null pane maps to Unkown. Otherwise the lookup is by the pane's Name.
        /// </summary>
        PaneTypes GetPaneTypeByName(RadPane pane)
        {
            var type = PaneTypes.Unkown;

            if (pane != null)
                type = GetPaneTypeByName(pane.Name);

            return type;
        }

        /// <summary>
        /// Unlike the activation handler, this lookup also knows xPositionPane and xFpsPane. Null,
        /// blank or unlisted names give Unkown.
        /// </summary>
        PaneTypes GetPaneTypeByName(string name)
        {
            var type = PaneTypes.Unkown;

            if (!String.IsNullOrWhiteSpace(name))
            { 
                switch(name)
                {
                    case "xMapPane":
                        type = PaneTypes.Map;
                        break;
                    case "xPositionPane":
                        type = PaneTypes.Position;
                        break;
                    case "xFlightsPane":
                        type = PaneTypes.Flights;
                        break;
                    case "xFlightPlansPane":
                        type = PaneTypes.FlightPlans;
                        break;
                    case "xProfilesPane":
                        type = PaneTypes.Profiles;
                        break;
                    case "xAircraftPane":
                        type = PaneTypes.Aircraft;
                        break;
                    case "xFuelPayloadPane":
                        type = PaneTypes.FuelPayload;
                        break;
                    case "xSystemsPane":
                        type = PaneTypes.Systems;
                        break;
                    case "xAirportsPane":
                        type = PaneTypes.Airports;
                        break;
                    case "xTimePane":
                        type = PaneTypes.Time;
                        break;
                    case "xWeatherPane":
                        type = PaneTypes.Weather;
                        break;
                    case "xPropertiesPane":
                        type = PaneTypes.Properties;
                        break;
                    case "xPdfViewerPane":
                        type = PaneTypes.PdfViewer;
                        break;
                    case "xImageViewerPane":
                        type = PaneTypes.ImageViewer;
                        break;
                    case "xRadioStackPane":
                        type = PaneTypes.RadioStack;
                        break;
                    case "xLaunchPane":
                        type = PaneTypes.Launch;
                        break;
                    case "xFpsPane":
                        type = PaneTypes.Fps;
                        break;
                    case "xInstrumentsPane":
                        type = PaneTypes.Instruments;
                        break;
                    case "xG1000Pane":
                        type = PaneTypes.G1000;
                        break;

                }
            }

            return type;
        }

        /// <summary>
        /// Empties two stores: the files in this assembly's user store, then those handled by the
        /// Telerik persistence IsolatedStorageProvider. Any exception is swallowed, so a failure
        /// can leave some files in place with no sign to the caller.
        /// </summary>
        void DeleteIsolatedStorageFiles()
        {
            try
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    // ToList takes the full list of names before the first delete, so deleting
                    // never changes the sequence being walked.
                    store.GetFileNames().Where(x => store.FileExists(x)).ToList().ForEach(x => store.DeleteFile(x));
                }

                new IsolatedStorageProvider().DeleteIsolatedStorageFiles();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns false only when an exception is thrown. A missing file still returns true, and
        /// the post-processing below still runs on the current layout.
        /// </summary>
        bool LoadLayout(string fileName)
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    if (store.FileExists(fileName))
                    {
                        using (IsolatedStorageFileStream stream = store.OpenFile(fileName, FileMode.Open))
                        {
                            // The flag is set just before RadDocking reads the stream. This method
                            // does not clear it.
                            loadingLayout = true;
                            xRadDocking.LoadLayout(stream);
                        }
                    }
                }

                ScrollViewer.SetHorizontalScrollBarVisibility(xRadDocking, ScrollBarVisibility.Auto);
                // NaN is the WPF value for automatic size, so every pane group drops any fixed
                // item width and sizes to its content.
                xRadDocking.FindChildrenOfType<RadPaneGroup>().ToList().ForEach(x => x.ItemWidth = Double.NaN);

                foreach (var p in xRadDocking.Panes)
                {
                    // Panes hosted in a floating ToolWindow get the pane stored in the window's
                    // Tag, and the window is wired to ToolWindowSizeChanged. Docked panes have no
                    // ToolWindow parent and are skipped.
                    var tw = p.ParentOfType<ToolWindow>();

                    if (tw != null)
                    {
                        tw.Tag = p;
                        tw.SizeChanged += ToolWindowSizeChanged;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        void OnConfirmResetLayout(object sender, WindowClosedEventArgs e)
        {
            // Only an explicit true continues. A false or null result, as when the dialog is
            // simply closed, leaves the layout untouched.
            if (e.DialogResult == true)
            {
                Settings.Default.ResetLayout = true;
                // Passing false keeps the current settings and isolated storage, so the
                // ResetLayout flag set above is what carries the request into the next start.
                Restart(false);
            }
        }

        /// <summary>
        /// If a default layout was stored, the saved layout is removed and the default is loaded in
        /// place, with no restart. Otherwise the user must confirm a restart. That restart keeps
        /// the settings and asks the next start, through ResetLayout, to reset the layout and the
        /// window size.
        /// </summary>
        void ResetLayout(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    // With a stored default, the user's saved layout file is deleted and the
                    // default is loaded into the live docking control. The LayoutChangedMessage is
                    // sent whether or not that load reports success.
                    if (store.FileExists("DefaultRadDockingLayout.xml"))
                    {
                        if (store.FileExists("RadDockingLayout.xml"))
                            store.DeleteFile("RadDockingLayout.xml");
                        
                        LoadLayout("DefaultRadDockingLayout.xml");
                        Messenger.Default.Send<LayoutChangedMessage>(new LayoutChangedMessage(this));
                    }
                    else
                    {
                        ConfirmDialog.Confirm("SimLauncherX will restart. The docking layout and the main window size will be reset to default. Do you want to continue?", OnConfirmResetLayout);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void SaveLayout()
        {
            // Uses the same file name that ResetLayout deletes when it falls back to the default
            // layout.
            SaveLayout("RadDockingLayout.xml");
        }

        void SaveLayout(string fileName)
        {
            try
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    // FileMode.Create truncates any existing file, so each save replaces the
                    // previous layout completely.
                    using (IsolatedStorageFileStream stream = store.OpenFile(fileName, FileMode.Create))
                    {
                        // Before writing, the map pane is unhidden and made active on the live
                        // window, so every saved layout has the map pane visible and active.
                        xMapPane.IsHidden = false;
                        xRadDocking.ActivePane = xMapPane;

                        xRadDocking.SaveLayout(stream);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void DarkThemeChecked(object sender, RoutedEventArgs e)
        {
            // The dark theme clears the window background, while the Windows 8 theme below sets it
            // to white.
            this.Background = null;
        }

        void Windows8ThemeChecked(object sender, RoutedEventArgs e)
        {
            this.Background = Brushes.White;
        }

        async void LoadSettings()
        {
            // Without stored sizes, every PaneTypes value, including Unkown, gets the width and
            // height from settings at once. Otherwise a load is requested through the messenger
            // after a 100 ms delay. Being async void, the caller does not wait for that request.
            if (!Settings.Default.LoadFloatingPaneSizes)
            {
                foreach (var p in (PaneTypes[])Enum.GetValues(typeof(PaneTypes)))
                    floatingPaneSizes[p] = new Size(Settings.Default.FloatingPanesDefaultWidth, Settings.Default.FloatingPanesDefaultHeight);
            }
            else
            {
                await Task.Delay(100);

                Messenger.Default.Send<LoadFloatingPaneSizesMessage>(new LoadFloatingPaneSizesMessage(this, true));
            }
        }

        void SaveFloatingPaneSize()
        {
            // Writes one Pane element per dictionary entry, with the enum name as Name and the
            // numbers as Width and Height, inside a Panes root. This is the shape
            // LoadFloatingPaneSizes reads back.
            var doc = new XDocument(new XElement("Panes", floatingPaneSizes.Select(x => new XElement("Pane", 
                                                                                                        new XElement("Name", x.Key.ToString()),
                                                                                                        new XElement("Width", x.Value.Width),
                                                                                                        new XElement("Height", x.Value.Height))).ToArray()));
            // The path must match the one in LoadFloatingPaneSizes. There is no exception handling
            // here, so a failed save propagates to the caller.
            var fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\SimLauncherX.FloatingWindowSizes.xml");

            doc.Save(fileName);
        }

        void LoadFloatingPaneSizes()
        {
            // Starts from an empty dictionary, so entries from an earlier load never survive.
            floatingPaneSizes.Clear();

            var fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\SimLauncherX.FloatingWindowSizes.xml");

            if (File.Exists(fileName))
            {
                // Loading sits outside the per-element try, so a file that is not well-formed XML
                // throws out of this method.
                var doc = XDocument.Load(fileName);

                foreach (var p in doc.Descendants("Pane"))
                {
                    try
                    {
                        // Any entry with an unknown or misspelled enum name, a missing child
                        // element, or an unparsable number is silently skipped by the catch below.
                        floatingPaneSizes[(PaneTypes)(Enum.Parse(typeof(PaneTypes), p.Descendants("Name").FirstOrDefault().Value))] = new Size(p.Descendants("Width").FirstOrDefault().Value.ToDouble(), p.Descendants("Height").FirstOrDefault().Value.ToDouble());
                    }
                    catch
                    {
                    }
                }
            }

            // Every type still missing gets 400 by 400, not the width and height from settings
            // that LoadSettings uses. For example, a file holding only Map at 800 by 600 yields
            // Map at 800 by 600 and every other type at 400 by 400.
            foreach (var p in (PaneTypes[])Enum.GetValues(typeof(PaneTypes)))
            {
                if (!floatingPaneSizes.ContainsKey(p))
                    floatingPaneSizes[p] = new Size(400, 400);
            }
        }

        void RadRibbonWindowClosing(object sender, CancelEventArgs e)
        {
            // During a reset restart the current settings are not saved, so the reset values
            // written by Restart are kept.
            if(!restartingToDefault)
            { 
                SaveSettings();

                Messenger.Default.Send<RequestExitMessage>(new RequestExitMessage(this));
            }
        }

        void Restart(bool toDefault)
        {
            if(toDefault)
            {
                // The flag is set before Shutdown below raises Closing, which is what makes that
                // handler skip saving.
                restartingToDefault = true;

                Settings.Default.Reset();
                // After Reset restores the defaults, UpdateSettings is forced to false and saved
                // before the stores are emptied.
                Settings.Default.UpdateSettings = false;
                Settings.Default.Save();

                DeleteIsolatedStorageFiles();
            }

            if (Vm != null)
                Vm.ConfirmUnsavedChanges();

            // The new process is started from the same executable before this one shuts down, so
            // both run for a short time.
            System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
            Application.Current.Shutdown();
        }
    }
}
