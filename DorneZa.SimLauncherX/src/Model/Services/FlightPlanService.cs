/*
 * Keeps the list of flight plans read from the active profile's folder and tracks which plan is
 * current, coordinating with the rest of the application through MvvmLight messages.
 * LoadFlightPlansAsync fills the list and picks the current plan. The undo, duplicate, delete and
 * new operations change the list and the current plan, then send FlightPlansLoadedMessage so views
 * refresh. Any change of current plan goes through the CurrentFlightPlan setter, which first
 * offers to save unsaved edits on the outgoing plan. The constructor's handlers route map, menu
 * and pane actions to the current plan.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model.Services
{
    public class FlightPlanService : ServiceBase, IFlightPlanService
    {
        /// <summary>
        /// Set by LoadFlightPlansAsync and used later by UndoCurrentFlightPlan to rebuild the
        /// plan's file path; DuplicateFlightPlan and NewFlightPlan take their own profile argument
        /// instead.
        /// </summary>
        private Profile profile;

        public FlightPlanService()
        {
            Messenger.Default.Register<RecreatingDatabaseMessage>(this, (message) =>
            {
                // Assigning through the properties rather than the fields makes the current-plan
                // setter send FlightPlanChangedMessage with null, and raises change notifications
                // for the list.
                this.CurrentFlightPlan = null;
                this.FlightPlans = null;
            });

            Messenger.Default.Register<ProfileChangingMessage>(this, (message) =>
            {
                logger.Trace("Profile changing: clearing flight plans");
                // The save prompt comes before the list is cleared; the current plan itself is
                // left set here.
                this.CheckIsDirty();
                if (this.flightPlans != null)
                {
                    this.flightPlans.Clear();
                }
            });

            Messenger.Default.Register<FlightPlanTitleChangedMessage>(this, (message) =>
            {
                // Re-sorts by FileName and replaces the collection through the property so bound
                // views see the new order.
                this.FlightPlans = new ObservableCollection<FlightPlan>(this.flightPlans.OrderBy(x => x.FileName));
                Messenger.Default.Send(new FlightPlansLoadedMessage(this, false));
            });

            // Waypoints, VORs and NDBs from the map and its menus go into the current plan.
            Messenger.Default.Register<AddToFlightPlanMessage>(this, (message) =>
            {
                if (this.currentFlightPlan != null)
                {
                    this.currentFlightPlan.AddWaypoint(message.ObjectToAdd);
                }
            });

            // The flight plans pane's Calculate Fuel switch and its "Set as departure location" menus act on the current plan.
            Messenger.Default.Register<CalculateFuelMessage>(this, (message) =>
            {
                if (this.currentFlightPlan != null)
                {
                    this.currentFlightPlan.CalculateFuel = message.CalculateFuel;
                }
            });

            Messenger.Default.Register<SetAsDepartureLocationMessage>(this, (message) =>
            {
                if (this.currentFlightPlan != null && message.Location != null)
                {
                    this.currentFlightPlan.SetDepartureLocation(message.Location);
                }
            });

            // A waypoint clicked on the map or in the altitude chart becomes its plan's selection.
            Messenger.Default.Register<SetSelectedWaypointMessage>(this, (message) =>
            {
                if (message.Waypoint != null && message.Waypoint.ParentFlightPlan != null)
                {
                    // Selection goes to the waypoint's own parent plan, which need not be the
                    // current plan.
                    message.Waypoint.ParentFlightPlan.SelectedWaypoint = message.Waypoint;
                }
            });
        }

        public FlightPlan CurrentFlightPlan
        {
            get
            {
                return this.currentFlightPlan;
            }
            set
            {
                // Re-assigning the same plan is a no-op, so no save prompt or messages are
                // repeated.
                if (this.currentFlightPlan == value)
                {
                    return;
                }
                if (value != null)
                {
                    logger.Trace("Setting current flight plan to {0}", value.Title);
                }
                if (this.currentFlightPlan != null)
                {
                    // The outgoing plan is checked for unsaved edits before it loses its current
                    // flag.
                    this.CheckIsDirty();
                    this.currentFlightPlan.IsCurrent = false;
                }
                this.currentFlightPlan = value;
                if (this.currentFlightPlan != null)
                {
                    this.currentFlightPlan.IsCurrent = true;
                    // A plan that has just become current starts out clean.
                    this.currentFlightPlan.IsDirty = false;
                    // The callback runs on whatever this.currentFlightPlan is when the reply
                    // arrives, setting its CalculateFuel from the pane's switch.
                    Messenger.Default.Send(new RequestCalculateFuelMessage(this, calculate => this.currentFlightPlan.CalculateFuel = calculate));
                    logger.Trace(string.Format("Current flight plan set to {0}", this.currentFlightPlan.Title));
                }
                // Sent even when the new value is null, so listeners can clear their display.
                Messenger.Default.Send(new FlightPlanChangedMessage(this, this.currentFlightPlan));
            }
        }

        private void CheckIsDirty()
        {
            if (this.currentFlightPlan != null && this.currentFlightPlan.IsDirty)
            {
                // Captured in a local because the setter reassigns currentFlightPlan right after
                // this call, and the dialog callback must act on the plan that had the edits.
                var dirtyFlightPlan = this.currentFlightPlan;
                ConfirmDialog.Confirm(string.Format("Flight plan '{0}' has unsaved changes. Do you want to save changes?", dirtyFlightPlan.Title), (s, e) => this.OnConfirmSaveChanges(dirtyFlightPlan, e));
            }
        }

        private void OnConfirmSaveChanges(FlightPlan flightPlan, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            // DialogResult is a nullable bool, so closing the dialog without answering counts as a
            // refusal and the plan is reloaded from disk.
            if (e.DialogResult == true)
            {
                if (!flightPlan.Save())
                {
                    AlertDialog.Alert(string.Format("Unable to save flight plan '{0}'. Please check the SimLauncherX.log file", flightPlan.Title));
                }
            }
            else
            {
                flightPlan.Reload();
            }
        }

        public const string FlightPlansPropertyName = "FlightPlans";

        private System.Collections.ObjectModel.ObservableCollection<FlightPlan> flightPlans = null;

        public System.Collections.ObjectModel.ObservableCollection<FlightPlan> FlightPlans
        {
            get
            {
                return this.flightPlans;
            }

            set
            {
                if (this.flightPlans == value)
                {
                    return;
                }

                // Assigning the backing field directly skips these notifications; the methods that
                // replace the field send FlightPlansLoadedMessage instead.
                this.RaisePropertyChanging(FlightPlansPropertyName);
                this.flightPlans = value;
                this.RaisePropertyChanged(FlightPlansPropertyName);
            }
        }

        public async Task LoadFlightPlansAsync(Profile profile)
        {
            this.profile = profile;

            // Starts from an empty list, so the list is empty rather than stale when the profile
            // check below fails.
            this.flightPlans = new ObservableCollection<FlightPlan>();

            // Loading needs a profile without basic errors, and for a remote profile the flight
            // plans folder must also be reachable.
            if ((this.profile != null && !this.profile.HasBasicErrors) && (!this.profile.IsRemote || await this.profile.FlightPlansPath.IsConnected()))
            {
                Messenger.Default.Send(new BusyChangedMessage(this, true, "Loading flight plans ...", false));

                Collection<FlightPlan> flightPlans = null;
                try
                {
                    flightPlans = await Task.Run(() =>
                    {
                        // Only *.pln files directly in the folder are read, on a thread-pool
                        // thread so the UI stays responsive.
                        var fileNames = Directory.EnumerateFiles(profile.FlightPlansPath, "*.pln", SearchOption.TopDirectoryOnly);
                        var x = new Collection<FlightPlan>();
                        logger.Trace("Loading {0} flight plans from folder: {1}", fileNames.Count(), profile.FlightPlansPath);
                        Progress progress = new Progress(fileNames.Count(), "Loading {0} flight plans");
                        foreach (var fileName in fileNames)
                        {
                            try
                            {
                                FlightPlan flightPlan = new FlightPlan(profile, fileName);
                                // A file that fails to load or throws is logged and skipped, so
                                // one bad plan does not stop the rest.
                                if (flightPlan.Loaded)
                                {
                                    x.Add(flightPlan);
                                }
                                else
                                {
                                    logger.Error("Unable to load flight plan: {0}", fileName);
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Trace($"Exception processing flight plan: {fileName}", ex);
                            }
                            progress.UpdateBusyIndicator();
                        }
                        return x;
                    });
                }
                catch (Exception ex)
                {
                    // If enumerating the folder fails, flightPlans stays null and the list below
                    // becomes empty.
                    logger.Trace("Error enumerating flight plans: ", ex);
                }

                if (flightPlans != null)
                {
                    this.flightPlans = new ObservableCollection<FlightPlan>(flightPlans.OrderBy(x => x.FileName));
                }
                else
                {
                    this.flightPlans = new ObservableCollection<FlightPlan>();
                }

                FlightPlan flightPlanToSelect = null;

                //  Load the current flight plan
                if (this.flightPlans.Any())
                {
                    //  Find the flight plan that the user was using last time
                    if (!string.IsNullOrWhiteSpace(profile.LastUsedFlightPlan))
                    {
                        // Matched case-insensitively against the saved name. For example, a saved
                        // "kjfk-klax" selects the plan with FileName "KJFK-KLAX"; if nothing
                        // matches, the first plan in sorted order is used.
                        flightPlanToSelect = this.flightPlans.FirstOrDefault(x => string.Equals(x.FileName, profile.LastUsedFlightPlan, StringComparison.CurrentCultureIgnoreCase));
                    }

                    //  If this is empty, select the first one in the list
                    this.CurrentFlightPlan = flightPlanToSelect ?? this.flightPlans.FirstOrDefault();
                }
                else
                {
                    this.CurrentFlightPlan = null;
                }

                // Writes the choice back to the profile, or an empty string when the folder holds
                // no plans.
                profile.LastUsedFlightPlan = (this.currentFlightPlan == null ? string.Empty : this.currentFlightPlan.FileName);

                Messenger.Default.Send(new BusyChangedMessage(this, false, "", true));

                logger.Info(string.Format("{0} flight plans loaded", this.flightPlans.Count));

                // The loaded message is sent on the UI dispatcher because it drives view updates.
                await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
                {
                    Messenger.Default.Send(new FlightPlansLoadedMessage(this, true));
                });
            }
            else
            {
                this.CurrentFlightPlan = null;
                logger.Info(string.Format("No flight plans loaded"));
                Messenger.Default.Send(new FlightPlansLoadedMessage(this, false));
            }
        }

        public void UndoCurrentFlightPlan()
        {
            // Clearing the flag first keeps the setter's CheckIsDirty from prompting to save the
            // edits being discarded.
            this.currentFlightPlan.IsDirty = false;
            Collection<FlightPlan> flightPlans = new Collection<FlightPlan>();
            foreach (FlightPlan flightPlan in this.flightPlans.Where(x => !x.IsCurrent))
            {
                flightPlans.Add(flightPlan);
            }
            // FileName has no extension, so ".pln" is appended to reach the file on disk, which is
            // then read again as a new object replacing the edited one.
            var fileName = Path.Combine(this.profile.FlightPlansPath, string.Format("{0}.pln", this.currentFlightPlan.FileName));
            FlightPlan flightPlanNew = new FlightPlan(this.profile, fileName);
            flightPlans.Add(flightPlanNew);
            // The list is rebuilt without the old current object and re-sorted so the reloaded
            // plan sits in its old position.
            this.flightPlans = new ObservableCollection<FlightPlan>(flightPlans.OrderBy(x => x.FileName));
            this.CurrentFlightPlan = flightPlanNew;
            Messenger.Default.Send(new FlightPlansLoadedMessage(this, false));
        }

        public void DuplicateFlightPlan(Profile profile)
        {
            var name = string.Format("{0} - Copy", this.currentFlightPlan.FileName);
            var originalName = name;
            var fileName = Path.Combine(profile.FlightPlansPath, string.Format("{0}.pln", name));
            var i = 1;

            // The counter goes up before its first use, so the first suffix is 2. For a plan
            // "Leg1", it tries "Leg1 - Copy", then "Leg1 - Copy (2)", "Leg1 - Copy (3)", until no
            // such file exists.
            while (File.Exists(fileName))
            {
                i = i + 1;
                name = string.Format("{0} ({1})", originalName, i.ToString());
                fileName = Path.Combine(profile.FlightPlansPath, string.Format("{0}.pln", name));
            }

            this.currentFlightPlan.Copy(name);

            // The copy is read back from the chosen path and only added when it loads; it goes on
            // the end of the list, not in sorted position.
            FlightPlan flightPlan = new FlightPlan(profile, fileName);
            if (flightPlan.Loaded)
            {
                flightPlans.Add(flightPlan);
                logger.Trace("Flight plan {0} duplicated", this.currentFlightPlan.FileName);
                this.CurrentFlightPlan = flightPlan;
                Messenger.Default.Send(new FlightPlansLoadedMessage(this, false));
                // Asks the views to start a rename of the new copy.
                Messenger.Default.Send(new RenameFlightPlanMessage(this, flightPlan));
            }
        }

        public void DeleteCurrentFlightPlan()
        {
            var flightPlan = this.currentFlightPlan;
            // Marked clean so switching away from the plan just below raises no save prompt for a
            // plan being deleted.
            flightPlan.IsDirty = false;
            var index = this.FlightPlans.IndexOf(flightPlan);
            // Picks the next plan, wrapping to the start. With three plans, deleting index 2 gives
            // (2 + 1) % 3 = 0, so the first plan becomes current.
            var newIndex = (index + 1) % this.FlightPlans.Count;
            // The current plan moves before the removal, while index still points at the plan
            // being deleted.
            this.CurrentFlightPlan = this.FlightPlans.ElementAt(newIndex);
            this.flightPlans.RemoveAt(index);
            flightPlan.Delete();
            logger.Trace(string.Format("Flight plan {0} deleted", flightPlan.FileName));
            Messenger.Default.Send(new FlightPlansLoadedMessage(this, false));
        }

        public void NewFlightPlan(Profile profile)
        {
            if (this.currentFlightPlan != null)
            {
                this.CheckIsDirty();
            }
            // A new plan is added only if it reports Loaded, and like a duplicate it is appended
            // unsorted, made current, and a rename is requested.
            FlightPlan flightPlan = new FlightPlan(profile);
            if (flightPlan.Loaded)
            {
                flightPlans.Add(flightPlan);
                logger.Trace(string.Format("New flight plan {0} created", flightPlan.FileName));
                this.CurrentFlightPlan = flightPlan;
                Messenger.Default.Send(new FlightPlansLoadedMessage(this, false));
                Messenger.Default.Send(new RenameFlightPlanMessage(this, flightPlan));
            }
        }

        /// <summary>
        /// One logger shared by every instance of the class.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Backing field for CurrentFlightPlan; the message handlers read it directly and do
        /// nothing when it is null.
        /// </summary>
        private FlightPlan currentFlightPlan;
    }
}
