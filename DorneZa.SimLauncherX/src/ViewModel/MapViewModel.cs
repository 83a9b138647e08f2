using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using FlightPlanTypes = DorneZa.SimLauncherX.Common.FlightPlanTypes;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Views;
using DorneZa.Utilities;
using DorneZa.Utilities.IniParser;
using IniParser.Model;
using NLog;
using Telerik.Windows.Controls.Map;
using Telerik.Windows.Data;

namespace DorneZa.SimLauncherX.ViewModel
{
	public partial class MapViewModel : ViewModelBase
	{
		#region Fields

		/// <summary>
		/// This is static, so the setting is shared by every MapViewModel instance.
		/// </summary>
		public static bool BingEnabled;

		private IProfileService profileService;
		private ISimConnectService simConnectService;

		private MapViewModes mapViewMode;
		/// <summary>
		/// This flag is true while a group of overlay visibility changes is being applied.
		/// </summary>
		private bool changingOverlaysVisibility;
		private MapPolyline trailPolygon;
		private bool initDone;

		#endregion

		#region Providers

		/// <summary>
		/// The tile providers are static and shared by all instances of this view model.
		/// </summary>
		public static TiledProvider OpenStreetMapProvider;
		public static TiledProvider MapQuestAerialProvider;
		public static TiledProvider MapQuestOsmProvider;
		public static TiledProvider OpenCycleMapProvider;
		public static TiledProvider BingMapAerialProvider;
		public static TiledProvider BingMapRoadProvider;
		public static TiledProvider ArcGisTopoProvider;

		#endregion

		#region Properties

		private Location mapCenter;

		/// <summary>
		/// The <see cref="FlightAircraftImage" /> property's name.
		/// </summary>
		public const string FlightAircraftImagePropertyName = "FlightAircraftImage";

		/// <summary>
		/// Gets/sets the flight aircraft image.
		/// </summary>
		public string FlightAircraftImage
		{
			get
			{
				return flightAircraftImage;
			}

			set
			{
				if ( flightAircraftImage == value )
				{
					return;
				}

				RaisePropertyChanging(FlightAircraftImagePropertyName);
				flightAircraftImage = value;
				RaisePropertyChanged(FlightAircraftImagePropertyName);
			}
		}

		/// <summary>
		/// The <see cref="UserAircraftImage" /> property's name.
		/// </summary>
		public const string UserAircraftImagePropertyName = "UserAircraftImage";

		/// <summary>
		/// Gets/sets the user aircraft image.
		/// </summary>
		public string UserAircraftImage
		{
			get
			{
				return userAircraftImage;
			}

			set
			{
				if ( userAircraftImage == value )
				{
					return;
				}

				RaisePropertyChanging(UserAircraftImagePropertyName);
				userAircraftImage = value;
				RaisePropertyChanged(UserAircraftImagePropertyName);
			}
		}

		#endregion

		#region Commands

		private RelayCommand moveFlightToHereCommand;

		/// <summary>
		/// Gets the MoveToHereCommand.
		/// </summary>
		public RelayCommand MoveFlightToHereCommand
		{
			get
			{
				return moveFlightToHereCommand
					   ?? (moveFlightToHereCommand = new RelayCommand(
						   () =>
						   {
							   // Do not set altitude, keep flight altitude
							   if ( !MapClickLocation.IsEmpty )
							   {
								   // Only latitude and longitude change here; the flight's current
								   // altitude is kept. An empty click location leaves the flight
								   // as it is.
								   selectedFlight.Aircraft.FlightData.DateTimeLocation.Location = new GeoLocation(MapClickLocation.Latitude,
								                                                                                  MapClickLocation.Longitude,
								                                                                                  selectedFlight.Aircraft.FlightData.DateTimeLocation.Location.Altitude);
								   // Marking the flight dirty means the moved location counts as a
								   // change to be saved.
								   selectedFlight.IsDirty = true;
							   }
						   },
						   () => SelectedFlight != null
						   ));
			}
		}

		private RelayCommand moveAircraftToHereCommand;

		/// <summary>
		/// Gets the MoveAircraftToHereCommand.
		/// </summary>
		public RelayCommand MoveAircraftToHereCommand
		{
			get
			{
				return moveAircraftToHereCommand
					   ?? (moveAircraftToHereCommand = new RelayCommand(
						   async () =>
						   {
							   try
							   {
								   if ( !MapClickLocation.IsEmpty )
								   {
									   SetAircraftPosition();
									   var telerikMapsLocation = new Location(MapClickLocation.Latitude, MapClickLocation.Longitude);
									   var bingMapsClient = new BingMapsClient();
									   // The altitude is the ground elevation that BingMapsClient
									   // returns for the clicked point, not the aircraft's current
									   // altitude.
									   double altitude = await bingMapsClient.GetElevation(telerikMapsLocation);

									   var geoLocation = new GeoLocation(telerikMapsLocation.Latitude, telerikMapsLocation.Longitude, altitude);
									   selectedFlight.Aircraft.FlightData.DateTimeLocation.Location = geoLocation;
									   selectedFlight.IsDirty = true;

								   }
							   }
							   catch ( Exception )
							   {
								   // Any failure, including a failed elevation request, leaves the
								   // flight unchanged because the location is assigned only after
								   // the await succeeds.
								   AlertDialog.Alert("Unable to move aircraft to this location. Please retry.");

								   return;
							   }
						   },
						   () => simConnectService.Status == SimConnectStatuses.Green
						   ));
			}
		}

		private WorldCameraDialog worldCameraDialog;
		private RelayCommand addEzDokWorldCameraCommand;

		/// <summary>
		/// Gets the AddEzDokWorldCameraCommand.
		/// </summary>
		public RelayCommand AddEzDokWorldCameraCommand
		{
			get
			{
				return addEzDokWorldCameraCommand
					   ?? (addEzDokWorldCameraCommand
						   = new RelayCommand(
						   () =>
						   {
							   if ( !MapClickLocation.IsEmpty )
							   {
								   CreateWorldCamera(new GeoLocation
								   {
                                       Latitude = MapClickLocation.Latitude, 
									   Longitude = MapClickLocation.Longitude, 
									   Altitude = Dem.GetElevation(MapClickLocation)
								   });
							   }
						   },
						   () => simConnectService.Status == SimConnectStatuses.Red
						   ));
			}
		}

		/// <summary>
		/// Writes a camera at the given location into world_cameras.ini and into its own title.ini
		/// under ApplicationData\EZCA\db\world. Then it adds the camera to the map.
		/// </summary>
		private void CreateWorldCamera(GeoLocation location)
		{
			// The camera files go under the local ApplicationData folder, so a remote profile is
			// refused before the dialog opens.
			if ( profileService.CurrentProfile.IsRemote )
			{
				AlertDialog.Alert("Unable to create EZdok world cameras on remote client");
				return;
			}

			// The dialog is created once and reused on later clicks. Its view model gets a fresh
			// WorldCamera each time, so no values carry over from the last camera.
			if ( worldCameraDialog == null )
			{
				worldCameraDialog = new WorldCameraDialog();
			}

			worldCameraDialog.Vm.WorldCamera = new WorldCamera
			{
				Latitude = location.Latitude,
				Longitude = location.Longitude,
				Altitude = location.Altitude,
				IsNew = true
			};
			worldCameraDialog.Vm.IsNew = true;
			worldCameraDialog.ShowDialog();

			// DialogResult is a nullable bool, so a closed or cancelled dialog (null or false)
			// writes nothing.
			if ( worldCameraDialog.DialogResult == true )
			{
				var wc = worldCameraDialog.Vm.WorldCamera;
				// OriginalTitle is set to the title being saved, so the camera's current title and
				// file name start out matching.
				wc.OriginalTitle = wc.Title;
				var title = wc.Title;
				var altitude = wc.Altitude;
				var filepath = "";

				try
				{
					filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"EZCA\db\world\world_cameras.ini");
					// The title becomes a file name below, so characters not allowed in file names
					// are rejected before anything is written. A null title passes this check.
					if ( title != null && title.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 )
					{
						AlertDialog.Alert("Title contains invalid file name characters");
						return;
					}
				}
				catch
				{
					AlertDialog.Alert("Title contains invalid file name characters");
					return;
				}

				// The index file has to exist already. This method only adds to world_cameras.ini
				// and never creates it.
				if ( !File.Exists(filepath) )
				{
					AlertDialog.Alert(string.Format("{0} file is missing", filepath));
					return;
				}

				var iniData = new SimIniData(filepath, "");

				// Get a index number for a new worldcamera
				int index = 1;

				if ( iniData.Sections.ContainsSection("present_world_cameras") )
				{
					KeyDataCollection presentWorldCameras = iniData.Sections["present_world_cameras"];
					if ( presentWorldCameras.Any() )
					{
						// Camera keys in present_world_cameras must parse as integers, since a
						// non-numeric key makes int.Parse throw here. The new key is one above the
						// highest, not the count, so gaps are never reused. For example, keys 1, 2
						// and 5 give a new index of 6.
						index = presentWorldCameras.Max(kd => int.Parse(kd.KeyName)) + 1;
					}
				}

				// Add worldcamera to world_cameras.ini
				iniData.Write("present_world_cameras", index.ToString(), title);
				// The index file is saved before the camera's own file is written. If writing the
				// camera file then fails, world_cameras.ini already lists a title that has no
				// file.
				iniData.Save(true, "");

				// Create worldcamera .ini file

				filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), string.Format(@"EZCA\db\world\{0}.ini", title));

				iniData = new SimIniData();

				iniData.Sections.AddSection("CAMERA");
				KeyDataCollection kds = iniData.Sections["CAMERA"];
				kds.AddKey("ZOOM", "26");
				kds.AddKey("CAN_MOVING_BODY", "false");
				kds.AddKey("CAN_MOVING_HEAD", "false");
				kds.AddKey("CAN_ZOOMING", "false");
				kds.AddKey("MOMENTUM_EFFECT", "false");
				kds.AddKey("RANDOM MOTIONS", "false");
				kds.AddKey("TOUCH DOWN", "false");
				kds.AddKey("IN_VC", "true");
				kds.AddKey("SMOOTHPOS", "false");
				// Latitude is written in radians, not degrees. For example, 45 degrees becomes 45
				// * PI / 180, about 0.78539816339745, with 14 decimals.
				kds.AddKey("LAT", string.Format("{0:F14}", location.Latitude*Math.PI/180d));
				// Longitude uses the same conversion as latitude, so -90 degrees is written as
				// about -1.57079632679490.
				kds.AddKey("LON", string.Format("{0:F14}", location.Longitude*Math.PI/180d));
				// The altitude comes from the dialog's copy of the camera, so an edit made in the
				// dialog wins over the clicked elevation. Latitude and longitude above still come
				// from the clicked location.
				kds.AddKey("ALT", string.Format("{0:F13}", altitude));
				kds.AddKey("TIR ON THIS CAMERA", "true");
				kds.AddKey("EXCLUDED FROM CYCLE LIST", "true");
				kds.AddKey("TRANSITION_TIME", "0.441702250336097");
				kds.AddKey("X_RAW", "0");
				kds.AddKey("Y_RAW", "0");

				iniData.Save(filepath, false, "");

				// The camera is added to the shown list only after both files are written. The
				// layer is then made visible so the new camera shows up.
				wc.IsNew = false;
				worldCameras.Add(wc);
                WorldCamerasVisible = true;
			}
		}

		private RelayCommand addToFlightPlanCommand;

		/// <summary>
		/// Gets the AddToFlightPlanCommand.
		/// </summary>
		public RelayCommand AddToFlightPlanCommand
		{
			get
			{
				return addToFlightPlanCommand
					   ?? (addToFlightPlanCommand = new RelayCommand(
						   () =>
						   {
							   if ( !MapClickLocation.IsEmpty )
							   {
								   // The waypoint takes its magnetic variation and region from the
								   // airport closest to the clicked point. It is given the fixed
								   // ident WPUSER and the user waypoint type U.
								   var loc = new GeoLocation(MapClickLocation);
								   var waypoint = new Waypoint
								   {
									   IcaoId = "WPUSER",
									   Ident = "WPUSER",
									   Location = loc,
									   MagneticVariation = loc.ClosestAirport().MagneticVariation,
									   Region = loc.ClosestAirport().Region,
									   Type = WaypointTypes.U,
									   Frequency = 0
								   };

								   // The waypoint is not added here. It is sent as a message, and
								   // the listener for AddToFlightPlanMessage adds it to the plan.
								   Messenger.Default.Send(new AddToFlightPlanMessage(this, waypoint));
							   }
						   },
						   () => selectedFlightPlan != null
						   ));
			}
		}

		/// <summary>
		/// Gets/sets the map view mode.
		/// </summary>
		public MapViewModes MapViewMode
		{
			get
			{
				return mapViewMode;
			}

			set
			{
				// Setting the view mode raises no change notification, so bindings do not see
				// updates made here.
				mapViewMode = value;
			}
		}

		/// <summary>
		/// The <see cref="SelectedFlight" /> property's name.
		/// </summary>
		public const string SelectedFlightPropertyName = "SelectedFlight";

		private Flight selectedFlight;

		/// <summary>
		/// Gets/sets the selected flight.
		/// </summary>
		public Flight SelectedFlight
		{
			get
			{
				return selectedFlight;
			}

			// Unlike the other setters, this one has no equality check, so setting the same flight
			// again still raises change events. It also re-runs the requested-plan centering.
			set
			{
				RaisePropertyChanging(SelectedFlightPropertyName);
				selectedFlight = value;

				if ( selectedFlight != null )
				{
					// Flight-plan layers the new flight does not have are switched off. Layers it
					// does have keep their current visibility.
					if ( !selectedFlight.HasActiveFlightPlan )
					{
						ActiveFlightPlanVisible = false;
					}

					if ( !selectedFlight.HasRequestedFlightPlan )
					{
						RequestedFlightPlanVisible = false;
					}
				}

				// This passes null because the handler never reads its message argument. The same
				// method also serves as the RequestedFlightPlanChangedMessage handler.
				SetRequestedFlightPlanElements(null);
				RaisePropertyChanged(SelectedFlightPropertyName);
			}
		}

		private void SetRequestedFlightPlanElements(RequestedFlightPlanChangedMessage message)
		{
			// The map is centered on the requested plan only when the flight has one, the layer is
			// visible, and the map center is unlocked. Otherwise the view stays where it is.
			if ( selectedFlight != null && selectedFlight.RequestedFlightPlan != null
				 && mapCenterLockMode == MapCenterLockModes.Unlocked && requestedFlightPlanVisible )
			{
				Messenger.Default.Send(new MapCenterOnFlightPlanMessage(this, FlightPlanTypes.Requested));
			}
		}

		/// <summary>
		/// The <see cref="UserAircraftAltitudeInFeet" /> property's name.
		/// </summary>
		public const string UserAircraftAltitudeInFeetPropertyName = "UserAircraftAltitudeInFeet";

		private double userAircraftAltitudeInFeet;

		public double UserAircraftAltitudeInFeet
		{
			get
			{
				return userAircraftAltitudeInFeet;
			}

			set
			{
				if ( userAircraftAltitudeInFeet == value )
				{
					return;
				}

				RaisePropertyChanging(UserAircraftAltitudeInFeetPropertyName);
				userAircraftAltitudeInFeet = value;
				RaisePropertyChanged(UserAircraftAltitudeInFeetPropertyName);
			}
		}

		/// <summary>
		/// The <see cref="FpsTrail" /> property's name.
		/// </summary>
		public const string FpsTrailPropertyName = "FpsTrail";

		public ObservableCollection<MapPolyline> FpsTrail
		{
			get
			{
				return fpsTrail;
			}

			set
			{
				if ( fpsTrail == value )
				{
					return;
				}

				RaisePropertyChanging(FpsTrailPropertyName);
				fpsTrail = value;
				RaisePropertyChanged(FpsTrailPropertyName);
			}
		}

		/// <summary>
		/// The <see cref="UserAircraftTrail" /> property's name.
		/// </summary>
		public const string UserAircraftTrailPropertyName = "UserAircraftTrail";

		public ObservableCollection<MapPolyline> UserAircraftTrail
		{
			get
			{
				return userAircraftTrail;
			}

			set
			{
				if ( userAircraftTrail == value )
				{
					return;
				}

				RaisePropertyChanging(UserAircraftTrailPropertyName);
				userAircraftTrail = value;
				RaisePropertyChanged(UserAircraftTrailPropertyName);
			}
		}

		/// <summary>
		/// The <see cref="SelectedFlightPlan" /> property's name.
		/// </summary>
		public const string SelectedFlightPlanPropertyName = "SelectedFlightPlan";

		private FlightPlan selectedFlightPlan;

		/// <summary>
		/// The <see cref="SelectedFlightPlanVisible" /> property's name.
		/// </summary>
		public const string SelectedFlightPlanVisiblePropertyName = "SelectedFlightPlanVisible";

		private bool selectedFlightPlanVisible;

		/// <summary>
		/// The <see cref="ActiveFlightPlanVisible" /> property's name.
		/// </summary>
		public const string ActiveFlightPlanVisiblePropertyName = "ActiveFlightPlanVisible";

		private bool activeFlightPlanVisible;

		/// <summary>
		/// The <see cref="RequestedFlightPlanVisible" /> property's name.
		/// </summary>
		public const string RequestedFlightPlanVisiblePropertyName = "RequestedFlightPlanVisible";

		private bool requestedFlightPlanVisible;

		/// <summary>
		/// The <see cref="IsConnected" /> property's name.
		/// </summary>
		public const string IsConnectedPropertyName = "IsConnected";

		private bool isConnected;

		/// <summary>
		/// The <see cref="AirportsVisible" /> property's name.
		/// </summary>
		public const string AirportsVisiblePropertyName = "AirportsVisible";

		private bool airportsVisible;

		/// <summary>
		/// The <see cref="TaxiWaysVisible" /> property's name.
		/// </summary>
		public const string TaxiWaysVisiblePropertyName = "TaxiWaysVisible";

		private bool taxiWaysVisible;

		/// <summary>
		/// The <see cref="ParkingsVisible" /> property's name.
		/// </summary>
		public const string ParkingsVisiblePropertyName = "ParkingsVisible";

		private bool parkingsVisible;

		/// <summary>
		/// The <see cref="RunwaysVisible" /> property's name.
		/// </summary>
		public const string RunwaysVisiblePropertyName = "RunwaysVisible";

		private bool runwaysVisible;

		/// <summary>
		/// The <see cref="HelipadsVisible" /> property's name.
		/// </summary>
		public const string HelipadsVisiblePropertyName = "HelipadsVisible";

		private bool helipadsVisible;

		/// <summary>
		/// The <see cref="NdbsVisible" /> property's name.
		/// </summary>
		public const string NdbsVisiblePropertyName = "NdbsVisible";

		private bool ndbsVisible;

		/// <summary>
		/// The <see cref="VorsVisible" /> property's name.
		/// </summary>
		public const string VorsVisiblePropertyName = "VorsVisible";

		private bool vorsVisible;

		/// <summary>
		/// The <see cref="IlssVisible" /> property's name.
		/// </summary>
		public const string IlssVisiblePropertyName = "IlssVisible";

		private bool ilssVisible;

		/// <summary>
		/// The <see cref="WaypointsNamedVisible" /> property's name.
		/// </summary>
		public const string WaypointsNamedVisiblePropertyName = "WaypointsNamedVisible";

		private bool waypointsNamedVisible;

		/// <summary>
		/// The <see cref="WaypointsUnnamedVisible" /> property's name.
		/// </summary>
		public const string WaypointsUnnamedVisiblePropertyName = "WaypointsUnnamedVisible";

		private bool waypointsUnnamedVisible;

		/// <summary>
		/// The <see cref="JetAirwaysVisible" /> property's name.
		/// </summary>
		public const string JetAirwaysVisiblePropertyName = "JetAirwaysVisible";

		private bool jetAirwaysVisible;

		/// <summary>
		/// The <see cref="VictorAirwaysVisible" /> property's name.
		/// </summary>
		public const string VictorAirwaysVisiblePropertyName = "VictorAirwaysVisible";

		private bool victorAirwaysVisible;

		/// <summary>
		/// The <see cref="MarkersVisible" /> property's name.
		/// </summary>
		public const string MarkersVisiblePropertyName = "MarkersVisible";

		private bool markersVisible;

		/// <summary>
		/// The <see cref="AirspacesAVisible" /> property's name.
		/// </summary>
		public const string AirspacesAVisiblePropertyName = "AirspacesAVisible";

		private bool airspacesAVisible;

		/// <summary>
		/// The <see cref="AirspacesBVisible" /> property's name.
		/// </summary>
		public const string AirspacesBVisiblePropertyName = "AirspacesBVisible";

		private bool airspacesBVisible;

		/// <summary>
		/// The <see cref="AirspacesCVisible" /> property's name.
		/// </summary>
		public const string AirspacesCVisiblePropertyName = "AirspacesCVisible";

		private bool airspacesCVisible;

		/// <summary>
		/// The <see cref="AirspacesDVisible" /> property's name.
		/// </summary>
		public const string AirspacesDVisiblePropertyName = "AirspacesDVisible";

		private bool airspacesDVisible;

		/// <summary>
		/// The <see cref="AirspacesEVisible" /> property's name.
		/// </summary>
		public const string AirspacesEVisiblePropertyName = "AirspacesEVisible";

		private bool airspacesEVisible;

		/// <summary>
		/// The <see cref="AirspacesFVisible" /> property's name.
		/// </summary>
		public const string AirspacesFVisiblePropertyName = "AirspacesFVisible";

		private bool airspacesFVisible;

		/// <summary>
		/// The <see cref="AirspacesGVisible" /> property's name.
		/// </summary>
		public const string AirspacesGVisiblePropertyName = "AirspacesGVisible";

		private bool airspacesGVisible;

		/// <summary>
		/// The <see cref="AirspacesCenterVisible" /> property's name.
		/// </summary>
		public const string AirspacesCenterVisiblePropertyName = "AirspacesCenterVisible";

		private bool airspacesCenterVisible;

		/// <summary>
		/// The <see cref="AirspacesMoaVisible" /> property's name.
		/// </summary>
		public const string AirspacesMoaVisiblePropertyName = "AirspacesMoaVisible";

		private bool airspacesMoaVisible;

		/// <summary>
		/// The <see cref="AirspacesRestrictedVisible" /> property's name.
		/// </summary>
		public const string AirspacesRestrictedVisiblePropertyName = "AirspacesRestrictedVisible";

		private bool airspacesRestrictedVisible;

		/// <summary>
		/// The <see cref="AirspacesProhibitedVisible" /> property's name.
		/// </summary>
		public const string AirspacesProhibitedVisiblePropertyName = "AirspacesProhibitedVisible";

		private bool airspacesProhibitedVisible;

		/// <summary>
		/// The <see cref="AirspacesWarningVisible" /> property's name.
		/// </summary>
		public const string AirspacesWarningVisiblePropertyName = "AirspacesWarningVisible";

		private bool airspacesWarningVisible;

		/// <summary>
		/// The <see cref="AirspacesAlertVisible" /> property's name.
		/// </summary>
		public const string AirspacesAlertVisiblePropertyName = "AirspacesAlertVisible";

		private bool airspacesAlertVisible;

		/// <summary>
		/// The <see cref="AirspacesDangerVisible" /> property's name.
		/// </summary>
		public const string AirspacesDangerVisiblePropertyName = "AirspacesDangerVisible";

		private bool airspacesDangerVisible;

		/// <summary>
		/// The <see cref="AirspacesNationalParkVisible" /> property's name.
		/// </summary>
		public const string AirspacesNationalParkVisiblePropertyName = "AirspacesNationalParkVisible";

		private bool airspacesNationalParkVisible;

		/// <summary>
		/// The <see cref="AirspacesModeCVisible" /> property's name.
		/// </summary>
		public const string AirspacesModeCVisiblePropertyName = "AirspacesModeCVisible";

		private bool airspacesModeCVisible;

		/// <summary>
		/// The <see cref="AirspacesRadarVisible" /> property's name.
		/// </summary>
		public const string AirspacesRadarVisiblePropertyName = "AirspacesRadarVisible";

		private bool airspacesRadarVisible;

		/// <summary>
		/// The <see cref="AirspacesTrainingVisible" /> property's name.
		/// </summary>
		public const string AirspacesTrainingVisiblePropertyName = "AirspacesTrainingVisible";

		private bool airspacesTrainingVisible;

		/// <summary>
		/// The <see cref="ApproachElements" /> property's name.
		/// </summary>
		public const string ApproachElementsPropertyName = "ApproachElements";

		private Collection<FrameworkElement> approachElements;

		/// <summary>
		/// The <see cref="MissedApproachElements" /> property's name.
		/// </summary>
		public const string MissedApproachElementsPropertyName = "MissedApproachElements";

		private Collection<FrameworkElement> missedApproachElements;

		/// <summary>
		/// The <see cref="TransitionElements" /> property's name.
		/// </summary>
		public const string TransitionElementsPropertyName = "TransitionElements";

		private Collection<FrameworkElement> transitionElements;

		/// <summary>
		/// The <see cref="SelectedApproachVisible" /> property's name.
		/// </summary>
		public const string SelectedApproachVisiblePropertyName = "SelectedApproachVisible";

		private bool selectedApproachVisible;

		/// <summary>
		/// The <see cref="SelectedTransitionVisible" /> property's name.
		/// </summary>
		public const string SelectedTransitionVisiblePropertyName = "SelectedTransitionVisible";
		private bool selectedTransitionVisible;

		/// <summary>
		/// The <see cref="MissedApproachVisible" /> property's name.
		/// </summary>
		public const string MissedApproachVisiblePropertyName = "MissedApproachVisible";

		private bool missedApproachVisible;

		/// <summary>
		/// The <see cref="FpsTrailVisible" /> property's name.
		/// </summary>
		public const string FpsTrailVisiblePropertyName = "FpsTrailVisible";

		private bool fpsTrailVisible;

		/// <summary>
		/// The <see cref="TrailVisible" /> property's name.
		/// </summary>
		public const string TrailVisiblePropertyName = "TrailVisible";

		private bool trailVisible;

		/// <summary>
		/// The <see cref="BeepOnWaypointPassed" /> property's name.
		/// </summary>
		public const string BeepOnWaypointPassedPropertyName = "BeepOnWaypointPassed";

		private bool beepOnWaypointPassed;

		/// <summary>
		/// The <see cref="TileProvider" /> property's name.
		/// </summary>
		public const string TileProviderPropertyName = "TileProvider";

		/// <summary>
		/// The <see cref="GraticuleVisible" /> property's name.
		/// </summary>
		public const string GraticuleVisiblePropertyName = "GraticuleVisible";

		private bool graticuleVisible;

		/// <summary>
		/// The <see cref="DayNightVisible" /> property's name.
		/// </summary>
		public const string DayNightVisiblePropertyName = "DayNightVisible";

		private bool dayNightVisible;

		/// <summary>
		/// The <see cref="TimeZoneElements" /> property's name.
		/// </summary>
		public const string TimeZoneElementsPropertyName = "TimeZoneElements";

		private List<FrameworkElement> timeZoneElements;

		/// <summary>
		/// The <see cref="TimeZonesVisible" /> property's name.
		/// </summary>
		public const string TimeZonesVisiblePropertyName = "TimeZonesVisible";

		private bool timeZonesVisible;

		/// <summary>
		/// The <see cref="MefVisible" /> property's name.
		/// </summary>
		public const string MefVisiblePropertyName = "MefVisible";

		private bool mefVisible;

		/// <summary>
		/// The <see cref="FooterVisible" /> property's name.
		/// </summary>
		public const string FooterVisiblePropertyName = "FooterVisible";

		/// <summary>
		/// The <see cref="ScaleVisibility" /> property's name.
		/// </summary>
		public const string ScaleVisibilityPropertyName = "ScaleVisibility";

		/// <summary>
		/// The <see cref="FlightAircraftVisible" /> property's name.
		/// </summary>
		public const string FlightAircraftVisiblePropertyName = "FlightAircraftVisible";

		/// <summary>
		/// The <see cref="UserAircraftVisible" /> property's name.
		/// </summary>
		public const string UserAircraftVisiblePropertyName = "UserAircraftVisible";

		/// <summary>
		/// The <see cref="AiAircraftVisible" /> property's name.
		/// </summary>
		public const string AiAircraftVisiblePropertyName = "AiTrafficVisible";

		private bool aiTrafficVisible;

		/// <summary>
		/// The <see cref="AiAircraft" /> property's name.
		/// </summary>
		public const string AiAircraftPropertyName = "AiAircraft";

		private ObservableCollection<Aircraft> aiAircraft;

		/// <summary>
		/// The <see cref="UserAircraftWindVisible" /> property's name.
		/// </summary>
		public const string UserAircraftWindVisiblePropertyName = "UserAircraftWindVisible";

		private bool userAircraftWindVisible;

		/// <summary>
		/// The <see cref="RangeRingVisible" /> property's name.
		/// </summary>
		public const string RangeRingVisiblePropertyName = "RangeRingVisible";

		private bool rangeRingVisible;

		/// <summary>
		/// The <see cref="RangeRingRange" /> property's name.
		/// </summary>
		public const string RangeRingRangePropertyName = "RangeRingRange";

		/// <summary>
		/// The <see cref="RangeRingHalfRange" /> property's name.
		/// </summary>
		public const string RangeRingHalfRangePropertyName = "RangeRingHalfRange";

		private RelayCommand showRangeRingCommand;

		private RelayCommand hideRangeRingCommand;

		/// <summary>
		/// The <see cref="Nav1Visible" /> property's name.
		/// </summary>
		public const string Nav1VisiblePropertyName = "Nav1Visible";
		private bool nav1Visible;

		/// <summary>
		/// The <see cref="Nav2Visible" /> property's name.
		/// </summary>
		public const string Nav2VisiblePropertyName = "Nav2Visible";
		private bool nav2Visible;

		/// <summary>
		/// The <see cref="Ndb1Visible" /> property's name.
		/// </summary>
		public const string Ndb1VisiblePropertyName = "Ndb1Visible";
		private bool ndb1Visible;

		/// <summary>
		/// The <see cref="Ndb2Visible" /> property's name.
		/// </summary>
		public const string Ndb2VisiblePropertyName = "Ndb2Visible";
		private bool ndb2Visible;

		/// <summary>
		/// The <see cref="Nav1Radial" /> property's name.
		/// </summary>
		public const string Nav1RadialPropertyName = "Nav1Radial";
		private int nav1Radial;

		/// <summary>
		/// The <see cref="Nav2Radial" /> property's name.
		/// </summary>
		public const string Nav2RadialPropertyName = "Nav2Radial";
		private int nav2Radial;

		private RelayCommand clearPlacemarksCommand;

		private PlacemarkDialog placemarkDialog;
		private RelayCommand addPlacemarkCommand;

		private RelayCommand placemarksToKmlCommand;

		/// <summary>
		/// The <see cref="PlacemarksVisible" /> property's name.
		/// </summary>
		public const string PlacemarksVisiblePropertyName = "PlacemarksVisible";

		private bool placemarksVisible;

		/// <summary>
		/// The <see cref="Placemarks" /> property's name.
		/// </summary>
		public const string PlacemarksPropertyName = "Placemarks";

		private ObservableCollection<Placemark> placemarks;

		/// <summary>
		/// The <see cref="WorldCamerasVisible" /> property's name.
		/// </summary>
		public const string WorldCamerasVisiblePropertyName = "WorldCamerasVisible";
		private bool worldCamerasVisible;

		/// <summary>
		/// The <see cref="CloudsVisible" /> property's name.
		/// </summary>
		public const string CloudsVisiblePropertyName = "CloudsVisible";

		private bool cloudsVisible;

		/// <summary>
		/// The <see cref="WindVisible" /> property's name.
		/// </summary>
		public const string WindVisiblePropertyName = "WindVisible";

		private bool windVisible;

		/// <summary>
		/// The <see cref="RainVisible" /> property's name.
		/// </summary>
		public const string RainVisiblePropertyName = "RainVisible";

		private bool rainVisible;

		/// <summary>
		/// The <see cref="SnowVisible" /> property's name.
		/// </summary>
		public const string SnowVisiblePropertyName = "SnowVisible";

		private bool snowVisible;

		/// <summary>
		/// The <see cref="RainOrSnowVisible" /> property's name.
		/// </summary>
		public const string RainOrSnowVisiblePropertyName = "RainOrSnowVisible";

		private bool rainOrSnowVisible;

		/// <summary>
		/// The <see cref="TemperatureVisible" /> property's name.
		/// </summary>
		public const string TemperatureVisiblePropertyName = "TemperatureVisible";

		private bool temperatureVisible;

		/// <summary>
		/// The <see cref="PressureContourVisible" /> property's name.
		/// </summary>
		public const string PressureContourVisiblePropertyName = "PressureContourVisible";

		private bool pressureContourVisible;

		/// <summary>
		/// The <see cref="ActiveSkyInstalled" /> property's name.
		/// </summary>
		public const string ActiveSkyInstalledPropertyName = "ActiveSkyInstalled";

		private bool activeSkyInstalled;

		/// <summary>
		/// The <see cref="ActiveSkyDataAvailable" /> property's name.
		/// </summary>
		public const string ActiveSkyDataAvailablePropertyName = "ActiveSkyDataAvailable";

		private bool activeSkyDataAvailable;

		/// <summary>
		/// The <see cref="WindLayers" /> property's name.
		/// </summary>
		public const string WindLayersPropertyName = "WindLayers";

		/// <summary>
		/// The <see cref="ActiveSkyWindVisible" /> property's name.
		/// </summary>
		public const string ActiveSkyWindVisiblePropertyName = "ActiveSkyWindVisible";

		private bool activeSkyWindVisible;

		/// <summary>
		/// The <see cref="ActiveSkyTemperatureVisible" /> property's name.
		/// </summary>
		public const string ActiveSkyTemperatureVisiblePropertyName = "ActiveSkyTemperatureVisible";

		private bool activeSkyTemperatureVisible;

		/// <summary>
		/// The <see cref="TemperatureLayers" /> property's name.
		/// </summary>
		public const string TemperatureLayersPropertyName = "TemperatureLayers";

		/// <summary>
		/// Gets an instance of ShowWindLayerCommand which can be bound to a button.
		/// </summary>
		private RelayCommand<string> showWindLayer;

		/// <summary>
		/// Gets an instance of ShowTemperatureLayerCommand which can be bound to a button.
		/// </summary>
		private RelayCommand<string> showTemperatureLayer;

		/// <summary>
		/// The <see cref="WeatherStationsVisible" /> property's name.
		/// </summary>
		public const string WeatherStationsVisiblePropertyName = "WeatherStationsVisible";

		private bool weatherStationsVisible;

		/// <summary>
		/// The <see cref="NoaaWeatherAvailable" /> property's name.
		/// </summary>
		public const string NoaaWeatherAvailablePropertyName = "NoaaWeatherAvailable";

		private bool noaaWeatherAvailable;

		/// <summary>
		/// Cached by BGWworker.
		/// </summary>
		public static List<WeatherStation> WeatherStations;

		/// <summary>
		/// The <see cref="WorldCameras" /> property's name.
		/// </summary>
		public const string WorldCamerasPropertyName = "WorldCameras";

		private ObservableCollection<WorldCamera> worldCameras;

		/// <summary>
		/// The <see cref="ZoomLevel" /> property's name.
		/// </summary>
		public const string ZoomLevelPropertyName = "ZoomLevel";

		/// <summary>
		/// The <see cref="MapCenterLocked" /> property's name.
		/// </summary>
		public const string MapCenterLockedPropertyName = "MapCenterLocked";

		private bool mapCenterLocked;

		/// <summary>
		/// The <see cref="MapCenterFollow" /> property's name.
		/// </summary>
		public const string MapCenterFollowPropertyName = "MapCenterFollow";

		private bool mapCenterFollow;

		/// <summary>
		/// The <see cref="MapCenterUnlocked" /> property's name.
		/// </summary>
		public const string MapCenterUnlockedPropertyName = "MapCenterUnlocked";

		/// <summary>
		/// The <see cref="FlightAircraftLargeImage" /> property's name.
		/// </summary>
		public const string FlightAircraftLargeImagePropertyName = "FlightAircraftLargeImage";

		/// <summary>
		/// The <see cref="FlightAircraftSmallImage" /> property's name.
		/// </summary>
		public const string FlightAircraftSmallImagePropertyName = "FlightAircraftSmallImage";

		/// <summary>
		/// The <see cref="UserAircraft" /> property's name.
		/// </summary>
		public const string UserAircraftPropertyName = "UserAircraft";

		private Aircraft userAircraft;

		/// <summary>
		/// The <see cref="UserAircraftLargeImage" /> property's name.
		/// </summary>
		public const string UserAircraftLargeImagePropertyName = "UserAircraftLargeImage";

		/// <summary>
		/// The <see cref="UserAircraftSmallImage" /> property's name.
		/// </summary>
		public const string UserAircraftSmallImagePropertyName = "UserAircraftSmallImage";

		private AiSettingsDialog aiSettingsDialog;

		private RelayCommand aiSettingsCommand;

		private RelayCommand clearTrailCommand;

		private RelayCommand saveTrailCommand;

		/// <summary>
		/// The <see cref="Nav1Valid" /> property's name.
		/// </summary>
		public const string Nav1ValidPropertyName = "Nav1Valid";
		private bool nav1Valid;

		/// <summary>
		/// The <see cref="Nav1ToolTipDescription" /> property's name.
		/// </summary>
		public const string Nav1ToolTipDescriptionPropertyName = "Nav1ToolTipDescription";

		/// <summary>
		/// The <see cref="Nav2Valid" /> property's name.
		/// </summary>
		public const string Nav2ValidPropertyName = "Nav2Valid";
		private bool nav2Valid;

		/// <summary>
		/// The <see cref="Nav2ToolTipDescription" /> property's name.
		/// </summary>
		public const string Nav2ToolTipDescriptionPropertyName = "Nav2ToolTipDescription";

		/// <summary>
		/// The <see cref="Ndb1Valid" /> property's name.
		/// </summary>
		public const string Ndb1ValidPropertyName = "Ndb1Valid";
		private bool ndb1Valid;

		/// <summary>
		/// The <see cref="Ndb1ToolTipDescription" /> property's name.
		/// </summary>
		public const string Ndb1ToolTipDescriptionPropertyName = "Ndb1ToolTipDescription";

		/// <summary>
		/// The <see cref="Ndb2ToolTipDescription" /> property's name.
		/// </summary>
		public const string Ndb2ToolTipDescriptionPropertyName = "Ndb2ToolTipDescription";

		/// <summary>
		/// The <see cref="Ndb2Valid" /> property's name.
		/// </summary>
		public const string Ndb2ValidPropertyName = "Ndb2Valid";
		private bool ndb2Valid;

		#region AnnimatedRoute

		private RelayCommand zoomFlightPlanCommand;

		/// <summary>
		/// The <see cref="ZoomInOut" /> property's name.
		/// </summary>
		public const string ZoomInOutPropertyName = "ZoomInOut";

		/// <summary>
		/// The <see cref="SpringAnimations" /> property's name.
		/// </summary>
		public const string SpringAnimationsPropertyName = "SpringAnimations";

		#endregion

		#region Map Buttons

		private RelayCommand<string> zoomCommand;

		private RelayCommand printMapCommand;

		private RelayCommand copyMapToClipboardCommand;

		private RelayCommand saveMapCommand;

		/// <summary>
		/// The <see cref="IcaoId" /> property's name.
		/// </summary>
		public const string IcaoIdPropertyName = "IcaoId";

		private SelectDatabaseObjectDialog selectDatabaseObjectDialog;

		private RelayCommand gotoIcaoIdCommand;

		/// <summary>
		/// The <see cref="CenterFlightAircraftLargeImage" /> property's name.
		/// </summary>
		public const string CenterFlightAircraftLargeImagePropertyName = "CenterFlightAircraftLargeImage";

		/// <summary>
		/// The <see cref="CenterFlightAircraftSmallImage" /> property's name.
		/// </summary>
		public const string CenterFlightAircraftSmallImagePropertyName = "CenterFlightAircraftSmallImage";

		private RelayCommand resetMapCenterToFlightCommand;

		/// <summary>
		/// The <see cref="CenterUserAircraftLargeImage" /> property's name.
		/// </summary>
		public const string CenterUserAircraftLargeImagePropertyName = "CenterUserAircraftLargeImage";

		/// <summary>
		/// The <see cref="CenterUserAircraftSmallImage" /> property's name.
		/// </summary>
		public const string CenterUserAircraftSmallImagePropertyName = "CenterUserAircraftSmallImage";

		private RelayCommand resetMapCenterToUserAircraftCommand;

		/// <summary>
		/// The <see cref="SmallNavigationImage" /> property's name.
		/// </summary>
		public const string SmallNavigationImagePropertyName = "SmallNavigationImage";

		private string smallNavigationImage;

		/// <summary>
		/// The <see cref="SmallShowHideImage" /> property's name.
		/// </summary>
		public const string SmallShowHideImagePropertyName = "SmallShowHideImage";

		/// <summary>
		/// The <see cref="LargeShowHideImage" /> property's name.
		/// </summary>
		public const string LargeShowHideImagePropertyName = "LargeShowHideImage";

		/// <summary>
		/// The <see cref="ShowOverlays" /> property's name.
		/// </summary>
		public const string ShowOverlaysPropertyName = "ShowOverlays";

		private RelayCommand toggleNavigationSymbolsCommand;

		private MinimumZoomLevelsDialog minimumZoomLevelsDialog;
		private RelayCommand setMinimumZoomLevelsCommand;

		/// <summary>
		/// The <see cref="LargeNavigationImage" /> property's name.
		/// </summary>
		public const string LargeNavigationImagePropertyName = "LargeNavigationImage";

		private string largeNavigationImage;

		/// <summary>
		/// The <see cref="KmlMenuItems" /> property's name.
		/// </summary>
		public const string KmlMenuItemsPropertyName = "KmlMenuItems";

		private RelayCommand openKmlFileCommand;

		private RelayCommand clearKmlFilesCommand;
		
		#endregion

		bool hasFtxKmlMenuItems;

		private static Logger logger;

		/// <summary>
		/// The <see cref="MeasureMode" /> property's name.
		/// </summary>
		public const string MeasureModePropertyName = "MeasureMode";

		private bool measureMode;

		private RelayCommand clearMeasureLine;

		private Placemarks pms;

		bool loadingWeather = false;

		bool metarRequestRunning = false;

		#endregion
	}
}
