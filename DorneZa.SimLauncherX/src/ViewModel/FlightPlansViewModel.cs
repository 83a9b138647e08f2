/*
 * Presents the current profile's flight plans to the view and keeps the selected plan, its
 * airports and the profile's last-used plan in step with the flight plan service. Most data
 * arrives through Messenger messages registered in the constructor. A FlightsLoadedMessage for a
 * new profile loads the airport list and asks the service to load plans. A
 * FlightPlansLoadedMessage then copies the service's plan list and current plan into the bindable
 * properties. Two flags, processingNewProfile and changingFlightPlan, suppress the setters'
 * write-back side effects while those loads run, and commands edit waypoints, manage plans through
 * the service, or pass a plan to the selected flight, the simulator or a DOCX navigation log.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.Reports;
using NLog;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.FormatProviders.OpenXml.Docx;
using Telerik.Windows.Documents.Model;
using Telerik.Reporting;
using Telerik.Reporting.Processing;

namespace DorneZa.SimLauncherX.ViewModel
{
	public class FlightPlansViewModel : ViewModelBase
	{
		/// <summary>
		/// Static NLog logger shared by all instances; here it only traces failures while building
		/// the navigation log.
		/// </summary>
		private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The service owns the plan list and the current plan; this view model mirrors them and
		/// writes the current plan back on user selection.
		/// </summary>
		private readonly IFlightPlanService flightPlanService;
		private readonly IProfileService profileService;
		private readonly ISimConnectService simConnectService;

		/// <summary>
		/// Flight from the last FlightChangedMessage; while it is null, the commands that need a
		/// flight stay disabled.
		/// </summary>
		private Flight selectedFlight;

		// Indicates whether FlightPlansViewModel is processing a new profile
		// Need to suppress all the normal processing going on when property changes
		private bool processingNewProfile;

		// Indicates whether we are in the process of changing flight plans
		private bool changingFlightPlan;

		#region ViewModel properties

		#region FlightPlans

		public const string FlightPlansPropertyName = "FlightPlans";

		/// <summary>
		/// Assigned from flightPlanService.FlightPlans on each FlightPlansLoadedMessage and set to
		/// null when the database is recreated.
		/// </summary>
		private ObservableCollection<FlightPlan> flightPlans;

		/// <summary>
		/// Gets or sets the property value
		/// </summary>
		public ObservableCollection<FlightPlan> FlightPlans
		{
			get
			{
				return flightPlans;
			}

			set
			{
				if (flightPlans == value)
				{
					return;
				}

				RaisePropertyChanging(FlightPlansPropertyName);
				flightPlans = value;
				RaisePropertyChanged(FlightPlansPropertyName);
			}
		}

		public const string NrFlightPlansPropertyName = "NrFlightPlans";

		/// <summary>
		/// Captured only when plans are loaded (0 if the service has no list) or on database
		/// recreation; later changes to the collection do not update it.
		/// </summary>
		private int nrFlightPlans;

		public int NrFlightPlans
		{
			get
			{
				return nrFlightPlans;
			}

			set
			{
				if (nrFlightPlans == value)
				{
					return;
				}

				RaisePropertyChanging(NrFlightPlansPropertyName);
				nrFlightPlans = value;
				RaisePropertyChanged(NrFlightPlansPropertyName);
			}
		}

		public const string SelectedFlightPlanPropertyName = "SelectedFlightPlan";

		private FlightPlan selectedFlightPlan;

		/// <summary>
		/// Gets or sets the property value, which represents the current flight plan
		/// Also sets the CurrentFlightPlan property of the FlightPlanService
		/// </summary>
		public FlightPlan SelectedFlightPlan
		{
			get
			{
				return selectedFlightPlan;
			}

			// Unlike the other setters there is no equality check, so assigning the same plan
			// again still re-syncs the airports and raises both notifications.
			set
			{
				RaisePropertyChanging(SelectedFlightPlanPropertyName);
				selectedFlightPlan = value;

				// Make sure the LastUsedFlightPlan is only updated when it is an actual change
				if (!changingFlightPlan && profileService != null)
				{
					// While changingFlightPlan is true the selection comes from a service load, so
					// the profile's remembered plan is left as is; a user selection stores the
					// file name, or an empty string for null.
					profileService.CurrentProfile.LastUsedFlightPlan = selectedFlightPlan == null
																		   ? string.Empty
																		   : selectedFlightPlan.FileName;
				}

				if (selectedFlightPlan != null)
				{
					if (airports != null)
					{
						// Looks up the plan's airports in the Airports collection with ==, so an
						// airport missing from the list yields null; outside a new-profile load,
						// the DepartureAirport and DestinationAirport setters then write that
						// result back into the plan.
						DepartureAirport = airports.FirstOrDefault(x => x == selectedFlightPlan.DepartureAirport);
						DestinationAirport = airports.FirstOrDefault(x => x == selectedFlightPlan.DestinationAirport);
					}

					if (!changingFlightPlan)
					{
						// Only user-driven selections are pushed to the service; during a load the
						// service already supplied this plan as its current one.
						flightPlanService.CurrentFlightPlan = selectedFlightPlan;
					}
				}

				RaisePropertyChanged(SelectedFlightPlanPropertyName);
			}
		}

		#endregion

		#region DepartureAirport

		public const string DepartureAirportPropertyName = "DepartureAirport";

		private Airport departureAirport;

		/// <summary>
		/// Gets or sets the property value, which represents the departure airport
		/// Also sets the departure airport of the selected flight plan
		/// </summary>
		public Airport DepartureAirport
		{
			get
			{
				return departureAirport;
			}

			set
			{
				// Returning early on an equal value also skips writing into the selected plan.
				if (departureAirport == value)
				{
					return;
				}

				RaisePropertyChanging(DepartureAirportPropertyName);
				departureAirport = value;

				// During a new-profile load, airport changes come from loaded data, so they are
				// not copied back into the plan.
				if (!processingNewProfile && selectedFlightPlan != null)
				{
					selectedFlightPlan.DepartureAirport = departureAirport;
				}

				RaisePropertyChanged(DepartureAirportPropertyName);
			}
		}

		#endregion

		#region DestinationAirport

		public const string DestinationAirportPropertyName = "DestinationAirport";

		private Airport destinationAirport;

		/// <summary>
		/// Gets or sets the property value, which represents the destination airport
		/// Also sets the destination airport of the selected flight plan
		/// </summary>
		public Airport DestinationAirport
		{
			get
			{
				return destinationAirport;
			}

			set
			{
				if (destinationAirport == value)
				{
					return;
				}

				RaisePropertyChanging(DestinationAirportPropertyName);
				destinationAirport = value;

				// Same rule as DepartureAirport: no write-back while a new profile is being
				// processed or when nothing is selected.
				if (!processingNewProfile && selectedFlightPlan != null)
				{
					selectedFlightPlan.DestinationAirport = destinationAirport;
				}

				RaisePropertyChanged(DestinationAirportPropertyName);
			}
		}

		#endregion

		#region Airports

		public const string AirportsPropertyName = "Airports";

		private ObservableCollection<Airport> airports;

		public ObservableCollection<Airport> Airports
		{
			get
			{
				return airports;
			}
			set
			{
				if (airports == value)
				{
					return;
				}

				RaisePropertyChanging(AirportsPropertyName);
				// Replaced as a whole on each new-profile load; while it is null, airport lookups
				// in the SelectedFlightPlan setter and the Set*AirportMessage handlers are
				// skipped.
				airports = value;
				RaisePropertyChanged(AirportsPropertyName);
			}
		}

		#endregion

		#region HasCustomFilter

		public const string HasCustomFilterPropertyName = "HasCustomFilter";

		private bool hasCustomFilter;

		public bool HasCustomFilter
		{
			get
			{
				return hasCustomFilter;
			}
			set
			{
				if (hasCustomFilter == value)
				{
					return;
				}

				RaisePropertyChanging(HasCustomFilterPropertyName);
				hasCustomFilter = value;
				RaisePropertyChanged(HasCustomFilterPropertyName);
			}
		}

		#endregion

		#region CalculateFuel

		public const string CalculateFuelPropertyName = "CalculateFuel";

		private bool calculateFuel;

		public bool CalculateFuel
		{
			get
			{
				return calculateFuel;
			}
			set
			{
				if (calculateFuel == value)
				{
					return;
				}

				RaisePropertyChanging(CalculateFuelPropertyName);
				calculateFuel = value;
				// Each real change is broadcast so subscribers learn the new value; receivers can
				// also query it through RequestCalculateFuelMessage, which the constructor
				// handles.
				Messenger.Default.Send<CalculateFuelMessage>(new CalculateFuelMessage(this, calculateFuel));
				RaisePropertyChanged(CalculateFuelPropertyName);
			}
		}
		#endregion

		#endregion

		#region ViewModel commands

		#region SaveFlightPlanCommand

		private RelayCommand saveFlightPlanCommand;

		public RelayCommand SaveFlightPlanCommand
		{
			get
			{
				// Each command is created on first access and cached, so every binding gets the
				// same RelayCommand instance.
				return saveFlightPlanCommand ?? (saveFlightPlanCommand = new RelayCommand(
					 () =>
					 {
						 selectedFlightPlan.Save();
					 },
					 () =>
					 {
						 // Save is enabled only for a selected plan with unsaved edits and no
						 // validation errors.
						 return selectedFlightPlan != null && selectedFlightPlan.IsDirty && !selectedFlightPlan.HasErrors;
					 }));
			}
		}

		#endregion

		#region RenameFlightPlanCommand

		private RelayCommand renameFlightPlanCommand;

		public RelayCommand RenameFlightPlanCommand
		{
			get
			{
				return renameFlightPlanCommand ?? (renameFlightPlanCommand = new RelayCommand(
					 () =>
					 {
						 // This view model only sends the plan; the renaming itself is done by
						 // whoever receives RenameFlightPlanMessage.
						 Messenger.Default.Send<RenameFlightPlanMessage>(new RenameFlightPlanMessage(this, selectedFlightPlan));
					 },
					 () =>
					 {
						 return selectedFlightPlan != null;
					 }));
			}
		}

		#endregion 

		#region DuplicateFlightPlanCommand

		private RelayCommand duplicateFlightPlanCommand;

		public RelayCommand DuplicateFlightPlanCommand
		{
			get
			{
				return duplicateFlightPlanCommand ?? (duplicateFlightPlanCommand = new RelayCommand(
					 () =>
					 {
						 // Acts on the service's current plan rather than on an argument; it is
						 // enabled only while the selection has no unsaved edits.
						 flightPlanService.DuplicateFlightPlan(profileService.CurrentProfile);
					 },
					 () =>
					 {
						 return selectedFlightPlan != null && !selectedFlightPlan.IsDirty;
					 }));
			}
		}

		#endregion

		#region ReloadFlightPlanCommand

		private RelayCommand reloadFlightPlanCommand;

		public RelayCommand ReloadFlightPlanCommand
		{
			get
			{
				return reloadFlightPlanCommand ?? (reloadFlightPlanCommand = new RelayCommand(
					 () =>
					 {
						 // Reverts the service's current plan; an UndoMessage for the flight plans
						 // pane also runs this command.
						 flightPlanService.UndoCurrentFlightPlan();
					 },
					 () =>
					 {
						 return selectedFlightPlan != null && selectedFlightPlan.IsDirty;
					 }));
			}
		}

		#endregion

		#region DeleteFlightPlanCommand

		private RelayCommand deleteFlightPlanCommand;

		public RelayCommand DeleteFlightPlanCommand
		{
			get
			{
				return deleteFlightPlanCommand ?? (deleteFlightPlanCommand = new RelayCommand(
					 () =>
					 {
						 ConfirmDialog.Confirm(string.Format("Are you sure you want to delete flight plan '{0}' ?",
															 selectedFlightPlan.Title),
											   OnConfirmDeleteFlightPlan);
					 },
					 () =>
					 {
						 // Requiring more than one plan keeps the delete command from removing the
						 // service's last plan.
						 return selectedFlightPlan != null && flightPlanService.FlightPlans.Count > 1;
					 }));
			}
		}

		private void OnConfirmDeleteFlightPlan(object sender, WindowClosedEventArgs e)
		{
			// DialogResult is a nullable bool, so only an explicit confirmation deletes; a
			// cancelled or closed dialog does nothing.
			if (e.DialogResult == true)
			{
				flightPlanService.DeleteCurrentFlightPlan();
			}
		}

		#endregion

		#region NewFlightPlanCommand

		private RelayCommand newFlightPlanCommand;

		public RelayCommand NewFlightPlanCommand
		{
			get
			{
				return newFlightPlanCommand ?? (newFlightPlanCommand = new RelayCommand(
					 () =>
					 {
						 // No CanExecute is given, so a new plan can be created even when nothing
						 // is selected.
						 flightPlanService.NewFlightPlan(profileService.CurrentProfile);
					 }));
			}
		}

		#endregion

		#region MoveWaypointUpCommand

		private RelayCommand moveWaypointUpCommand;

		public RelayCommand MoveWaypointUpCommand
		{
			get
			{
				return moveWaypointUpCommand ?? (moveWaypointUpCommand = new RelayCommand(
					 () =>
					 {
						 // The list keeps the departure airport at index 0 and the destination at
						 // the last index; the checks below keep both ends fixed.
						 ObservableCollection<Waypoint> waypoints = selectedFlightPlan.Waypoints;
						 Waypoint selectedWaypoint = selectedFlightPlan.SelectedWaypoint;

						 if (selectedWaypoint != null)
						 {
							 var selectedWaypointIndex = waypoints.IndexOf(selectedWaypoint);

							 if (selectedWaypointIndex == 0)
							 {
								 Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX",
																						 "Cannot move departure airport"));
								 return;
							 }

							 // Index 1 is the first intermediate waypoint, so moving it up would
							 // put it above the departure.
							 if (selectedWaypointIndex == 1)
							 {
								 Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX",
																						 "Cannot move before departure airport"));
								 return;
							 }

							 if (selectedWaypointIndex == waypoints.Count - 1)
							 {
								 Messenger.Default.Send<NotifyMessage>(
									 new NotifyMessage(this, "SimLauncherX", "Cannot move destination airport"));
								 return;
							 }

							 // Example with [DEP, A, B, DEST] and B selected: index 2 moves to 1,
							 // which gives [DEP, B, A, DEST].
							 waypoints.Move(selectedWaypointIndex, selectedWaypointIndex - 1);
							 // Reassigned after Move so the view keeps the moved waypoint
							 // selected.
							 selectedFlightPlan.SelectedWaypoint = selectedWaypoint;
						 }
					 },
					 () =>
					 {
						 // More than two waypoints means at least one intermediate waypoint exists
						 // between the departure and the destination.
						 return selectedFlightPlan != null && selectedFlightPlan.Waypoints != null &&
								selectedFlightPlan.Waypoints.Count > 2;
					 }));
			}
		}

		#endregion

		#region MoveWaypointDownCommand

		private RelayCommand moveWaypointDownCommand;

		public RelayCommand MoveWaypointDownCommand
		{
			get
			{
				return moveWaypointDownCommand ?? (moveWaypointDownCommand = new RelayCommand(
					 () =>
					 {
						 ObservableCollection<Waypoint> waypoints = selectedFlightPlan.Waypoints;
						 Waypoint selectedWaypoint = selectedFlightPlan.SelectedWaypoint;

						 if (selectedWaypoint != null)
						 {
							 var selectedWaypointIndex = waypoints.IndexOf(selectedWaypoint);

							 if (selectedWaypointIndex == 0)
							 {
								 Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX",
																						 "Cannot move departure airport"));
								 return;
							 }

							 if (selectedWaypointIndex == waypoints.Count - 1)
							 {
								 Messenger.Default.Send<NotifyMessage>(
									 new NotifyMessage(this, "SimLauncherX", "Cannot move destination airport"));
								 return;
							 }

							 // Index Count-2 is the last intermediate waypoint; moving it down
							 // would pass the destination, e.g. A in [DEP, A, DEST].
							 if (selectedWaypointIndex == waypoints.Count - 2)
							 {
								 Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX",
																						 "Cannot move after destination airport"));
								 return;
							 }

							 waypoints.Move(selectedWaypointIndex, selectedWaypointIndex + 1);
							 selectedFlightPlan.SelectedWaypoint = selectedWaypoint;
						 }
					 },
					 () =>
					 {
						 return selectedFlightPlan != null && selectedFlightPlan.Waypoints != null &&
								selectedFlightPlan.Waypoints.Count > 2;
					 }));
			}
		}

		#endregion

		#region DeleteWaypointCommand

		private RelayCommand deleteWaypointCommand;

		public RelayCommand DeleteWaypointCommand
		{
			get
			{
				return deleteWaypointCommand ?? (deleteWaypointCommand = new RelayCommand(
					 () =>
					 {
						 ObservableCollection<Waypoint> waypoints = selectedFlightPlan.Waypoints;
						 Waypoint selectedWaypoint = selectedFlightPlan.SelectedWaypoint;

						 if (selectedWaypoint != null)
						 {
							 var selectedWaypointIndex = waypoints.IndexOf(selectedWaypoint);

							 if (selectedWaypointIndex == 0)
							 {
								 Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX",
																						 "Cannot delete departure airport"));
								 return;
							 }

							 if (selectedWaypointIndex == waypoints.Count - 1)
							 {
								 Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX",
																						 "Cannot delete destination airport"));
								 return;
							 }

							 waypoints.Remove(selectedWaypoint);
							 // After Remove, the next waypoint slides into the freed index, and
							 // because the destination is never removed that index stays valid.
							 // Example: deleting A from [DEP, A, B, DEST] leaves [DEP, B, DEST]
							 // with B selected.
							 selectedFlightPlan.SelectedWaypoint = waypoints[selectedWaypointIndex];
						 }
					 },
					 () =>
					 {
						 return selectedFlightPlan != null && selectedFlightPlan.Waypoints != null &&
								selectedFlightPlan.Waypoints.Count > 2;
					 }));
			}
		}

		#endregion

		#region DeleteAllWaypointsCommand

		private RelayCommand deleteAllWaypointsCommand;

		public RelayCommand DeleteAllWaypointsCommand
		{
			get
			{
				return deleteAllWaypointsCommand ?? (deleteAllWaypointsCommand = new RelayCommand(
					 () =>
					 {
						 ObservableCollection<Waypoint> waypoints = selectedFlightPlan.Waypoints;

						 // Walks backward from Count-2 down to 1 so each removal does not shift
						 // indexes still to be visited; with five waypoints it removes 3, 2 and 1,
						 // leaving [DEP, DEST].
						 for (int index = waypoints.Count - 2; index > 0; index--)
						 {
							 waypoints.RemoveAt(index);
						 }

						 // After clearing, the selection falls on the departure airport.
						 selectedFlightPlan.SelectedWaypoint = waypoints[0];
					 },
					 () =>
					 {
						 return selectedFlightPlan != null && selectedFlightPlan.Waypoints != null &&
								selectedFlightPlan.Waypoints.Count > 2;
					 }));
			}
		}

		#endregion

		#region WaypointZoomInCommand

		private RelayCommand waypointZoomInCommand;

		public RelayCommand WaypointZoomInCommand
		{
			get
			{
				return waypointZoomInCommand ?? (waypointZoomInCommand = new RelayCommand(
					 () =>
					 {
						 Waypoint waypoint = selectedFlightPlan.SelectedWaypoint;
						 if (waypoint == null)
						 {
							 return;
						 }

						 // Asks the map to recentre on the selected waypoint's location; nothing
						 // is sent when no waypoint is selected.
						 Messenger.Default.Send<MapCenterChangedMessage>(new MapCenterChangedMessage(this,
																									 waypoint.Location));
					 },
					 () =>
					 {
						 return selectedFlightPlan != null && selectedFlightPlan.Waypoints != null &&
								selectedFlightPlan.Waypoints.Count > 2;
					 }));
			}
		}

		#endregion

		#region AddFlightPlanToFlightCommand

		private RelayCommand addFlightPlanToFlightCommand;

		public RelayCommand AddFlightPlanToFlightCommand
		{
			get
			{
				return addFlightPlanToFlightCommand ?? (addFlightPlanToFlightCommand = new RelayCommand(
					 () =>
					 {
						 // The flight receives the result of Clone() rather than the selected
						 // instance, and that object is flagged as requested.
						 selectedFlight.RequestedFlightPlan = selectedFlightPlan.Clone();
						 selectedFlight.RequestedFlightPlan.IsRequested = true;
					 },
					 () =>
					 {
						 return selectedFlight != null && selectedFlightPlan != null;
					 }));
			}
		}

		#endregion

		#region SendFlightPlanToSimCommand

		private RelayCommand sendFlightPlanToSimCommand;

		public RelayCommand SendFlightPlanToSimCommand
		{
			get
			{
				return sendFlightPlanToSimCommand ?? (sendFlightPlanToSimCommand = new RelayCommand(
					 async () =>
					 {
						 // Builds the path from the profile's FlightPlansPath and the plan's
						 // FileName; the command is enabled only while the SimConnect status is
						 // Green.
						 await simConnectService.FlightPlanLoadAsync(Path.Combine(profileService.CurrentProfile.FlightPlansPath, selectedFlightPlan.FileName));
					 },
					 () =>
					 {
						 return selectedFlightPlan != null && simConnectService.Status == SimConnectStatuses.Green;
					 }));
			}
		}

		#endregion

		#region CreateFlightPlanReportCommand

		private RelayCommand createFlightPlanReportCommand;

		public RelayCommand CreateFlightPlanReportCommand
		{
			get
			{
				return createFlightPlanReportCommand ?? (createFlightPlanReportCommand = new RelayCommand(
					 async () =>
					 {
						 // The busy indicator is set before the report is built and cleared after
						 // it; CreateFlightPlanReport catches its own exceptions, so the clearing
						 // message is still sent when rendering fails.
						 Messenger.Default.Send<BusyChangedMessage>(new BusyChangedMessage(this, true,
																						  "Creating navigation log ...",
																						  true));
						 await CreateFlightPlanReport();
						 Messenger.Default.Send<BusyChangedMessage>(new BusyChangedMessage(this, false,
																						  string.Empty,
																						  true));
					 },
					 () =>
					 {
						 return selectedFlightPlan != null;
					 }));
			}
		}

		/// <summary>
		/// Does all work on a thread-pool thread. It picks an accent colour from the theme, renders
		/// a one-plan report to DOCX bytes with the Telerik ReportProcessor, and imports those
		/// bytes into a RadDocument. It then posts the document to the UI thread to open in the
		/// editor.
		/// </summary>
		private async Task CreateFlightPlanReport()
		{
			// Set accentcolor based on theme
			await Task.Run(() =>
				{
					Color accentColor = Colors.Black;
					// The theme callback sets accentColor while Send runs; if no receiver answers,
					// it stays black.
					Messenger.Default.Send<RequestThemeMessage>(new RequestThemeMessage(this, theme =>
						{
							if (theme.ThemeType == ThemeTypes.Windows8)
							{
								accentColor =
									(Color)ColorConverter.ConvertFromString(Settings.Default.Windows8AccentColor);
							}
							else
							{
								accentColor = Colors.DimGray;
							}
						}));

					// The colour is copied channel by channel from the WPF Color into a
					// System.Drawing.Color for the plan's navigation log property.
					selectedFlightPlan.NavigationLogAccentColor = System.Drawing.Color.FromArgb(accentColor.A, accentColor.R, accentColor.G, accentColor.B);

					// The report's data source is a list holding only the selected plan, so one
					// plan is rendered.
					var navLogReport = new FlightPlansReport { DataSource = new ObjectDataSource { DataSource = new List<FlightPlan> { selectedFlightPlan } } };

					var instanceReportSource = new InstanceReportSource { ReportDocument = navLogReport };

					var reportProcessor = new ReportProcessor();

					try
					{
						// Rendered with an empty device-info table, so the DOCX extension runs
						// with default settings.
						var result = reportProcessor.RenderReport("DOCX", instanceReportSource, new System.Collections.Hashtable());

						using (var stream = new MemoryStream(result.DocumentBytes, true))
						{
							var provider = new DocxFormatProvider();
							RadDocument document = provider.Import(stream);

							// Sent through the dispatcher because this code runs off the UI
							// thread; the editor gets a path made from the plan's title with
							// ".pln" appended.
							DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
							{
								Messenger.Default.Send<ShowRadDocumentInEditorMessage>(new ShowRadDocumentInEditorMessage(this, document,
									Path.Combine(profileService.CurrentProfile.FlightPlansPath,
									selectedFlightPlan.Title + ".pln")));
							}));
						}
					}
					catch (Exception ex)
					{
						// Logged at Trace level, and the user is shown an alert on the UI thread
						// instead of the exception propagating.
						logger.Trace("Unable to create navigation log", ex);
						DispatcherHelper.CheckBeginInvokeOnUI(
								() => AlertDialog.Alert("Unable to create navigation log.\nPlease contact John Doe at support@flightdesk.example and\nattach the SimLauncherX.log file found in the [Documents]\\SimLauncherX folder"));
					}
				});


		}

		#endregion

		#region OpenPlnFileCommand

		private RelayCommand openPlnFileCommand;

		public RelayCommand OpenPlnFileCommand
		{
			get
			{
				return openPlnFileCommand ?? (openPlnFileCommand = new RelayCommand(
					 () =>
					 {
						 // Opens the plan's raw file in the text editor; unlike
						 // SendFlightPlanToSimCommand, this path appends ".pln" to FileName.
						 Messenger.Default.Send<ShowTxtFileInEditorMessage>(new ShowTxtFileInEditorMessage(this, System.IO.Path.Combine(profileService.CurrentProfile.FlightPlansPath, string.Format("{0}.pln", selectedFlightPlan.FileName))));
					 },
					 () =>
					 {
						 return selectedFlightPlan != null && !string.IsNullOrWhiteSpace(selectedFlightPlan.FileName);
					 }));
			}
		}

		#endregion

		#region ReloadFlightPlansCommand

		private RelayCommand reloadFlightPlansCommand;

		public RelayCommand ReloadFlightPlansCommand
		{
			get
			{
				return reloadFlightPlansCommand ?? (reloadFlightPlansCommand = new RelayCommand(
					 async () =>
					 {
						 // The unsaved-changes prompt is shown before the service reloads all
						 // plans for the current profile.
						 ConfirmUnsavedFlightPlanChanges();

						 await flightPlanService.LoadFlightPlansAsync(profileService.CurrentProfile);
					 },
					 () =>
					 {
						 return profileService != null && profileService.CurrentProfile != null;
					 }));
			}
		}

		// Confirm unsaved changes of current flight plan
		public void ConfirmUnsavedFlightPlanChanges()
		{
			// Shows the prompt only when a selected plan has unsaved edits; otherwise nothing
			// happens.
			if (flightPlanService != null && selectedFlightPlan != null && selectedFlightPlan.IsDirty)
			{
				ConfirmDialog.Confirm(string.Format("Flight plan '{0}' has unsaved changes. Do you want to save these changes?", selectedFlightPlan.Title), OnConfirmFlightPlanSaveChanges);
			}
		}

		private void OnConfirmFlightPlanSaveChanges(object sender, WindowClosedEventArgs e)
		{
			if (e.DialogResult == true)
			{
				// Answering yes saves; any other result, including closing the dialog, reloads the
				// plan and discards its edits.
				selectedFlightPlan.Save();
			}
			else
			{
				selectedFlightPlan.Reload();
			}
		}

		#endregion

		#region MoveToDepartureLocationCommand

		private RelayCommand moveToDepartureLocationCommand;

		public RelayCommand MoveToDepartureLocationCommand
		{
			get
			{
				return moveToDepartureLocationCommand ?? (moveToDepartureLocationCommand = new RelayCommand(
					() =>
					{
						// Moves the selected flight's aircraft to the plan's departure location;
						// this needs a flight, an aircraft and a departure location.
						selectedFlight.Aircraft.FlightData.DateTimeLocation.Location = selectedFlightPlan.DepartureLocation;
					},
					() =>
					{
						return selectedFlight != null && selectedFlight.Aircraft != null && selectedFlightPlan != null && selectedFlightPlan.DepartureLocation != null;
					}));
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Marks this constructor as the one the MVVM Light SimpleIoc container uses to create the
		/// view model.
		/// </summary>
		[PreferredConstructor]
		public FlightPlansViewModel(IFlightPlanService flightPlanService, IProfileService profileService, ISimConnectService simConnectService)
		{
			this.flightPlanService = flightPlanService;
			this.profileService = profileService;
			this.simConnectService = simConnectService;

			// Register for the FlightsLoadedMessage
			Messenger.Default.Register<FlightsLoadedMessage>(this, async message => await RefreshAsync(message));

			// Register for the FlightPlansLoadedMessage
			Messenger.Default.Register<FlightPlansLoadedMessage>(this, message =>
			{
				// Raised so that the SelectedFlightPlan setter below neither changes the profile's
				// LastUsedFlightPlan nor pushes the plan back to the service.
				changingFlightPlan = true;
				if (flightPlanService.FlightPlans != null)
				{
					NrFlightPlans = flightPlanService.FlightPlans.Count;
				}
				else
				{
					NrFlightPlans = 0;
				}
				FlightPlans = flightPlanService.FlightPlans;
				SelectedFlightPlan = flightPlanService.CurrentFlightPlan;
				// Cleared once the load has been copied, so later selections again count as user
				// changes.
				changingFlightPlan = false;
			});

			// Register for the SetDepartureAirportMessage
			Messenger.Default.Register<SetDepartureAirportMessage>(this, message =>
			{
				if (airports != null)
				{
					// Matched by IcaoId rather than by reference, so the instance assigned always
					// comes from the Airports collection, or is null if no ICAO id matches.
					DepartureAirport = airports.FirstOrDefault(x => x.IcaoId == message.Airport.IcaoId);
				}
			});

			// Register for the SetDestinationAirportMessage
			Messenger.Default.Register<SetDestinationAirportMessage>(this, message =>
			{
				if (airports != null)
				{
					DestinationAirport = airports.FirstOrDefault(x => x.IcaoId == message.Airport.IcaoId);
				}
			});

			// Register for the RecreatingDatabaseMessage
			Messenger.Default.Register<RecreatingDatabaseMessage>(this, message =>
			{
				// Clear all data
				SelectedFlightPlan = null;
				FlightPlans = null;
				NrFlightPlans = 0;
				// With Airports null, later SetDepartureAirport and SetDestinationAirport messages
				// are ignored until a new profile reloads the list.
				Airports = null;
			});

			// Register for the FlightChangedMessage
			Messenger.Default.Register<FlightChangedMessage>(this, message =>
			{
				// Only the reference is stored; flight-related commands re-evaluate CanExecute
				// against it.
				selectedFlight = message.NewFlight;
			});

			// Register for the RequestCalculateFuelMessage
			Messenger.Default.Register<RequestCalculateFuelMessage>(this, message =>
			{
				// Answers through the message's callback with the current CalculateFuel value.
				message.Action(CalculateFuel);
			});

			// Register for the UndoMessage
			Messenger.Default.Register<UndoMessage>(this, message =>
			{
				if (message.Pane == PaneTypes.FlightPlans)
				{
					// Runs only for the flight plans pane, so undo requests for other panes are
					// ignored here.
					ReloadFlightPlanCommand.Execute(null);
				}
			});

			// Tell the world this ViewModel has been created
			Messenger.Default.Send<ViewModelCreatedMessage>(new ViewModelCreatedMessage(this));
		}

		#region RefreshAsync

		/// <summary>
		/// Reacts only to messages flagged as a new profile; other flight loads leave the plans and
		/// airports untouched. processingNewProfile stays true while the airports are loaded and
		/// the plan load is awaited, so airport assignments made during that time are not copied
		/// into the selected plan.
		/// </summary>
		public async Task RefreshAsync(FlightsLoadedMessage message)
		{
			// Only a new profile needs processing
			if (message != null && message.NewProfile)
			{
				// Process new profile
				processingNewProfile = true;

				// Copies the database context's airports into a new observable collection, which
				// becomes the lookup source for all airport matching in this view model.
				Airports = new ObservableCollection<Airport>(DatabaseService.GetContext().Airports);

				await flightPlanService.LoadFlightPlansAsync(profileService.CurrentProfile);

				processingNewProfile = false;
			}
		}

		#endregion

	}
}
