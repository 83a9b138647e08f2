/*
 * Keeps one profile's list of flights sorted by title and tracks which flight is current and which
 * is marked as default. LoadFlightsAsync fills the list by reading the flight files on worker
 * threads. It then picks a current flight, and the other methods assume it has already run.
 * Changing CurrentFlight first asks about unsaved edits to the outgoing flight, then updates the
 * shared static CurrentAircraft and announces the change. Other components talk to the service
 * through the default Messenger, both to query it and to clear or re-sort its list.
 */
namespace DorneZa.SimLauncherX.Model.Services
{
    using System.Linq;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics;
    using System.IO;
    using Telerik.Windows.Controls;
    using System.Management;
    using System.Threading.Tasks;
    using System;
    using System.Collections.Concurrent;
    using System.Windows;
    using GalaSoft.MvvmLight.Threading;
    using GalaSoft.MvvmLight.Messaging;
    using DorneZa.SimLauncherX.Common;
    using DorneZa.SimLauncherX.Messages;
    using DorneZa.SimLauncherX.Model.Common;
    using DorneZa.Utilities;
    using NLog;

    public class FlightService : ServiceBase, IFlightService
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared static copy of the current flight's aircraft, written only by the CurrentFlight
        /// setter and set to null when the current flight becomes null.
        /// </summary>
        public static Aircraft CurrentAircraft = null;

        public void ResetDefault(Profile profile)
        {
            // The profile's default is first set back to its original default flight, and then the
            // list flags are synced to it. If that file is not in the list, it is loaded and
            // added. If it fails to load, no flight ends up marked as default.
            profile.ChangeDefaultFlight(profile.SimSettings.OriginalDefaultFlight);

            // Remove currently defined default from the list
            foreach (var flight in flights)
            {
                flight.IsDefaultFlight = false;
            }

            // Flights are matched to the profile's default by file name, ignoring case.
            var defaultFlight = flights.FirstOrDefault(x => string.Equals(x.FileName, profile.DefaultFlight, StringComparison.CurrentCultureIgnoreCase));
            if (defaultFlight == null)
            {
                defaultFlight = new Flight(profile, profile.DefaultFlight);
                if (defaultFlight.Loaded)
                {
                    defaultFlight.IsDefaultFlight = true;
                    flights.Add(defaultFlight);
                    // The list is re-sorted by building a new collection, so the Flights setter
                    // raises a change notification instead of reordering in place.
                    Flights = new System.Collections.ObjectModel.ObservableCollection<Flight>(Flights.OrderBy(x => x.Title));
                    Messenger.Default.Send(new FlightsLoadedMessage(false, true));
                }
            }
            else
            {
                defaultFlight.IsDefaultFlight = true;
            }
        }

        public void MakeDefault(Profile profile)
        {
            // Requires a current flight. At most one flag needs clearing, because every path that
            // marks a default clears the previous one first.
            Flight oldDefaultFlight = flights.FirstOrDefault(x => x.IsDefaultFlight);
            if (oldDefaultFlight != null)
            {
                oldDefaultFlight.IsDefaultFlight = false;
            }
            currentFlight.IsDefaultFlight = true;
            profile.ChangeDefaultFlight(currentFlight.FileName);
        }

        public void DuplicateFlight(Profile profile)
        {
            // Picks a free file name in the profile's flights folder. For title "Cessna" it tries
            // "Cessna - Copy.flt", then "Cessna - Copy (2).flt", "(3)" and so on. Because i is
            // incremented before use, "(1)" is never produced.
            var newFlightName = $"{currentFlight.Title} - Copy";
            var title = newFlightName;
            var newFileName = Path.Combine(profile.FlightsPath, $"{newFlightName}{Path.GetExtension(currentFlight.FileName)}");
            var i = 1;
            while (File.Exists(newFileName))
            {
                i = i + 1;
                title = $"{newFlightName} ({i.ToString()})";
                newFileName = Path.Combine(profile.FlightsPath, $"{title}{Path.GetExtension(currentFlight.FileName)}");
            }
            newFlightName = title;

            // Change title name of current flight
            currentFlight.Copy(newFlightName, false);

            // A default or original default flight keeps its own file. Its state is written under
            // the new file name, then its old file name is restored and Reload re-reads it from
            // disk.
            if (currentFlight.IsDefaultFlight || currentFlight.IsOriginalDefaultFlight)
            {
                // Save the original default flight replacement with the new file name
                string defaultFileName = currentFlight.FileName;
                currentFlight.FileName = newFileName;
                currentFlight.Save(true);

                // Restore the original default file name
                currentFlight.FileName = defaultFileName;
                currentFlight.Reload();
            }

            // Create new flight
            Flight newFlight = new Flight(profile, newFileName);
            // If the new file cannot be loaded, the list is left unchanged and no messages are
            // sent.
            if (newFlight.Loaded)
            {
                newFlight.Title = newFlightName;
                newFlight.Save(true);
                flights.Add(newFlight);
                // Sort flights again
                Flights = new System.Collections.ObjectModel.ObservableCollection<Flight>(flights.OrderBy(x => x.Title));
                // This goes through the property, so the outgoing flight gets the unsaved-changes
                // check and a FlightChangedMessage is sent.
                CurrentFlight = newFlight;
                logger.Trace($"Flight {newFlight.FileName} duplicated");
                Messenger.Default.Send(new FlightsLoadedMessage(false, true));
                Messenger.Default.Send(new RenameFlightMessage(this, newFlight));
            }
        }

        public const string FlightsPropertyName = "Flights";

        private System.Collections.ObjectModel.ObservableCollection<Flight> flights = null;

        /// <summary>
        /// Sets and gets the Flights property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Flight> Flights
        {
            get { return flights; }

            set
            {
                // Compares references, so only assigning a different collection instance raises
                // the notifications.
                if (flights == value) return;
                this.RaisePropertyChanging(FlightsPropertyName);
                flights = value;
                this.RaisePropertyChanged(FlightsPropertyName);
            }
        }

        private Flight currentFlight;

        /// <summary>
        /// Sets and gets the CurrentFlight property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public Flight CurrentFlight
        {
            get
            {
                return currentFlight;
            }

            set
            {
                // Re-assigning the same flight does nothing. It does not repeat the dirty check or
                // the messages.
                if (currentFlight == value) return;

                // The check runs while currentFlight still points at the outgoing flight, because
                // CheckIsDirty reads the field.
                if (currentFlight != null)
                    CheckIsDirty();

                var previousFlight = currentFlight;

                currentFlight = value;

                if (currentFlight != null)
                {
                    // These busy messages bracket the switch, showing an indicator while listeners
                    // handle FlightChangedMessage.
                    Messenger.Default.Send(new BusyChangedMessage(this, true, string.Format("Processing flight '{0}' ...", currentFlight.Title), true));

                    currentFlight.IsCurrent = true;

                    // Set CurrentFlight as CurrentAircraft.
                    CurrentAircraft = currentFlight.Aircraft;

                    // Set the magenetic variation of the current flight date and time location.
                    currentFlight.Aircraft.FlightData.DateTimeLocation.SetMagneticVariation();

                    logger.Trace($"Current flight set to: {currentFlight.FileName}");

                    Messenger.Default.Send(new FlightChangedMessage(previousFlight, currentFlight));

                    Messenger.Default.Send(new BusyChangedMessage(this, false, ""));

                    // Set Dirty to False after the flight has been changed. The consequence is that also the 
                    // combo boxes are reloaded again and the "last-used" index will not be set for default, originals and copied flights.
                    currentFlight.IsDirty = false;
                }
                else
                    CurrentAircraft = null;
            }
        }

        private void CheckIsDirty()
        {
            // Edits to the original default flight are always discarded by reloading it. Any other
            // dirty flight gets a save prompt.
            if (currentFlight != null && currentFlight.IsDirty)
            {
                if (currentFlight.IsOriginalDefaultFlight)
                {
                    AlertDialog.Alert("Original default flight cannot be changed.\nEdits will be discarded.");
                    currentFlight.Reload();
                }
                else
                {
                    // The dialog answer is handled in a callback, after the caller has moved on
                    // to the next flight.
                    Flight dirtyFlight = currentFlight;
                    ConfirmDialog.Confirm(
                        $"Flight '{dirtyFlight.Title}' has unsaved changes. Do you want to save changes?",
                        (s, e) => OnConfirmSaveChanges(dirtyFlight, e));
                }
            }
        }

        private void OnConfirmSaveChanges(Flight flight, WindowClosedEventArgs e)
        {
            // DialogResult is a nullable bool. Only an explicit true saves; false, or closing the
            // dialog without an answer, reloads the flight and drops its edits.
            if (e.DialogResult == true)
            {
                if (!flight.Save(true))
                    AlertDialog.Alert($"Unable to save flight '{flight.Title}'. Please check the SimLauncherX.log file");
            }
            else
                flight.Reload();
        }

        /// <summary>
        /// Each handler is registered on the default Messenger with this service as recipient.
        /// </summary>
        public FlightService()
        {
            // Clear message is sent when the database is being recreated
            Messenger.Default.Register<RecreatingDatabaseMessage>(this, (message) =>
            {
                CurrentFlight = null;
                Flights = null;
            });

            Messenger.Default.Register<RequestAircraftVariationMessage>(this, (message) =>
            {
                if (currentFlight != null && currentFlight.Aircraft != null)
                    message.Action(currentFlight.Aircraft.Variation);
            });

            Messenger.Default.Register<RequestCurrentFlightMessage>(this, (message) =>
            {
                message.Action(currentFlight);
            });

            Messenger.Default.Register<ProfileChangingMessage>(this, (message) =>
            {
                logger.Trace($"Profile changing: clearing flights");
                // The outgoing profile's current flight is offered for saving before its list is
                // emptied. Clear keeps the same collection instance, so the Flights property
                // change is not raised.
                CheckIsDirty();
                if (flights != null) flights.Clear();
            });

            Messenger.Default.Register<FlightTitleChangedMessage>(this, (message) =>
            {
                // A renamed flight may belong elsewhere in title order, so the list is rebuilt
                // sorted.
                Flights = new System.Collections.ObjectModel.ObservableCollection<Flight>(flights.OrderBy(x => x.Title));
                Messenger.Default.Send(new FlightsLoadedMessage(false, true));
            });
        }

        public async Task LoadFlightsAsync(Profile profile, bool loadFlightPlans = true)
        {
            // With no usable profile, or with a remote flights folder that is not reachable, the
            // current flight is cleared and loading is reported as finished. The existing list is
            // left as it is.
            if (profile == null || profile.HasBasicErrors)
            {
                CurrentFlight = null;
                logger.Info($"No flights loaded");
                Messenger.Default.Send(new FlightsLoadedMessage(true, true));
                return;
            }

            if (profile.IsRemote)
            {
                if (!await profile.FlightsPath.IsConnected())
                {
                    CurrentFlight = null;
                    logger.Info($"No flights loaded");
                    Messenger.Default.Send(new FlightsLoadedMessage(true, true));
                    return;
                }
            }

            Messenger.Default.Send(new BusyChangedMessage(this, true, "Loading flights ...", false));

            // The folder is read on the thread pool. Only .flt files are taken, plus .fxml files
            // when the profile is Prepar3D v2, and names containing "SimLauncherX_Temp" are
            // skipped.
            var fs = await Task.Run(() => {

                ConcurrentBag<Flight> result = new ConcurrentBag<Flight>();
                try
                {
                    // Get all flight files in the flights folder
                    var files = Directory.EnumerateFiles(profile.FlightsPath, "*.*", SearchOption.TopDirectoryOnly)
                        .Where(x => (x.ToLower().EndsWith(".flt") || (profile.IsPrepar3Dv2 && x.ToLower().EndsWith(".fxml")))
                            && !x.Contains("SimLauncherX_Temp"));

                    // files is a lazy query, so Count() and the parallel loop each enumerate the
                    // folder separately.
                    logger.Trace($"Loading {files.Count()} flights from folder: {profile.FlightsPath}");

                    var progress = new Progress(files.Count(), "Loading {0} flights ...");
                    // Files are parsed in parallel, which is why results go into a ConcurrentBag,
                    // whose order is undefined until the title sort below. An exception in one
                    // file is logged and does not stop the others, and finally advances the
                    // progress for every file.
                    System.Threading.Tasks.Parallel.ForEach(files, (file) =>
                    {
                        try
                        {
                            var flight = new Flight(profile, file);
                            if (flight.Loaded)
                            {
                                result.Add(flight);
                            }
                            else if (flight.HasErrors)
                            {
                                foreach (var error in flight.GetErrors(null))
                                {
                                    logger.Trace(error);
                                }
                            }
                            else
                            {
                                logger.Trace($"Flight {file} could not be loaded");
                            }

                        }
                        catch (Exception flightEx)
                        {
                            logger.Trace($"Exception processing flight {file}", flightEx);
                        }
                        finally
                        {
                            progress.UpdateBusyIndicator();
                        }
                    });
                    progress.UpdateBusyIndicator();
                }
                catch (Exception ex)
                {
                    // If the folder cannot be enumerated, whatever was collected so far is
                    // returned, possibly nothing.
                    logger.Trace("Error enumerating flight files", ex);
                }

                return result;
            });

            DispatcherHelper.UIDispatcher.Invoke(() => Messenger.Default.Send(new BusyContentChangedMessage(this, "Processing selected flight ...", true)));

            Flight defaultFlight = null;
            // The lookup runs only when some flights were found. With an empty folder, or when the
            // default lives outside it, the default file is loaded separately and added. If that
            // load fails, defaultFlight becomes null, so no flight is marked default.
            if (!fs.Any() || (defaultFlight = fs.FirstOrDefault(x => string.Equals(x.FileName, profile.DefaultFlight, StringComparison.CurrentCultureIgnoreCase))) == null)
            {
                // Load default flight when containing folder is empty, or if default flight is not part of the flights folder
                Messenger.Default.Send(new BusyContentChangedMessage(this, "Loading default flight ...", true));

                defaultFlight = new Flight(profile, profile.DefaultFlight);
                if (defaultFlight.Loaded)
                {
                    fs.Add(defaultFlight);
                }
                else
                {
                    if (defaultFlight.HasErrors)
                    {
                        foreach (var error in defaultFlight.GetErrors(null))
                        {
                            logger.Trace(error);
                        }

                    }
                    else
                    {
                        logger.Trace($"Flight {profile.DefaultFlight} could not be loaded");
                    }

                    defaultFlight = null;
                }
            }

            if (defaultFlight != null)
                defaultFlight.IsDefaultFlight = true;

            // Assigned to the field rather than the property, so no PropertyChanged is raised for
            // Flights here. Listeners learn of the new list from the FlightsLoadedMessage at the
            // end.
            flights = new System.Collections.ObjectModel.ObservableCollection<Flight>(fs.OrderBy(x => x.Title));

            var lastUsedFlight = profile.LastUsedFlight;
            // This local shadows the field. The assignment below goes through the CurrentFlight
            // property, and the next statement reads the field via this.
            Flight currentFlight = null;

            // Set current flight to the last loaded flight
            if (!string.IsNullOrWhiteSpace(lastUsedFlight))
            {
                // The last used flight is matched by file name, ignoring case.
                currentFlight = flights.FirstOrDefault(x => string.Equals(x.FileName, lastUsedFlight, StringComparison.CurrentCultureIgnoreCase));
            }

            // Set current flight to (1) current flight, or (2) default flight, or (3) first flight in the flights list
            CurrentFlight = currentFlight != null ? currentFlight : (defaultFlight != null && defaultFlight.Loaded ? defaultFlight : flights.FirstOrDefault());

            // The chosen file is stored as the profile's last used flight, or an empty string when
            // the list is empty and the default could not be loaded.
            profile.LastUsedFlight = this.currentFlight != null ? this.currentFlight.FileName : string.Empty;

            Messenger.Default.Send(new BusyChangedMessage(this, false, ""));

            logger.Info($"{flights.Count} flights loaded");
            Messenger.Default.Send(new FlightsLoadedMessage(true, loadFlightPlans));
            
        }
        
        
        public void DeleteCurrentFlight()
        {
            var oldFlight = currentFlight;
            // Clearing IsDirty first means switching away below deletes the flight without a save
            // prompt.
            oldFlight.IsDirty = false;

            // The index is taken before the selection changes, and it is later used to remove the
            // flight.
            var oldIndex = flights.IndexOf(oldFlight);

            // Remove current flight from the flights collection
            var defaultFlight = flights.FirstOrDefault(x => x.IsDefaultFlight);
            if (defaultFlight != null)
            {
                CurrentFlight = defaultFlight;
            }
            else
            {
                // Without a default, the next flight in list order is selected, wrapping around.
                // With 3 flights and the deleted one at index 2, (2 + 1) % 3 = 0 selects the
                // first.
                var newIndex = (oldIndex + 1) % this.Flights.Count;

                // Select new current flight
                CurrentFlight = this.Flights.ElementAt(newIndex);
            }

            // Remove old flight
            flights.RemoveAt(oldIndex);

            // delete old flight
            oldFlight.Delete();

            // The list entry is removed and the file is deleted before this log line and the
            // reload message.
            logger.Trace($"Flight {oldFlight.FileName} deleted");

            Messenger.Default.Send(new FlightsLoadedMessage(false, true));
        }
    }
}
