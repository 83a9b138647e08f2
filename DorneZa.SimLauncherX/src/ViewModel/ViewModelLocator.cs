/*
 * Sets up the program's SimpleIoc container and exposes one resolver property per view model, so
 * XAML bindings can reach the view models. The static constructor runs once, before the type is
 * first used, so every registration exists before any property getter resolves an instance.
 * Services are registered only outside design mode, while all 35 view models are always
 * registered. Registrations are lazy: nothing is built until a getter asks for it, and the
 * container then fills constructor parameters from its own registrations. That is why registration
 * order does not matter.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using DorneZa.SimLauncherX.Model.Services;
using NLog;

namespace DorneZa.SimLauncherX.ViewModel
{
    public class ViewModelLocator
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        
        static ViewModelLocator()
        {
            // Points CommonServiceLocator at SimpleIoc's default container; every getter below
            // resolves through ServiceLocator.Current and depends on this line.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // In design mode these five interfaces are not registered here, so the designer does
            // not construct the real services.
            if (!ViewModelBase.IsInDesignModeStatic)
            {
                SimpleIoc.Default.Register<IProfileService, ProfileService>();
                SimpleIoc.Default.Register<IFlightService, FlightService>();
                SimpleIoc.Default.Register<IFlightPlanService, FlightPlanService>();
                SimpleIoc.Default.Register<IDatabaseService, DatabaseService>();
                // Each interface maps to one concrete class, and one instance of each is shared by
                // every view model that asks for it; TimeViewModel receives its ISimConnectService
                // and IProfileService this way.
                SimpleIoc.Default.Register<ISimConnectService, SimConnectService>();
            }

            // Registering a concrete type with no factory lets SimpleIoc choose its constructor
            // and resolve the arguments when the instance is first requested.
            SimpleIoc.Default.Register<AircraftVariationsViewModel>();
            SimpleIoc.Default.Register<AirportsViewModel>();
            SimpleIoc.Default.Register<AiSettingsDialogViewModel>();
            SimpleIoc.Default.Register<FlightPlansViewModel>();
            SimpleIoc.Default.Register<FlightsViewModel>();
            SimpleIoc.Default.Register<FuelViewModel>();
            SimpleIoc.Default.Register<LaunchEntryDialogViewModel>();
            SimpleIoc.Default.Register<LaunchViewModel>();
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<MapViewModel>();
            SimpleIoc.Default.Register<MinimumZoomLevelsDialogViewModel>();
            SimpleIoc.Default.Register<NotifyDialogViewModel>();
            SimpleIoc.Default.Register<PdfViewModel>();
            SimpleIoc.Default.Register<PositionViewModel>();
            SimpleIoc.Default.Register<ProfileSettingsDialogViewModel>();
            SimpleIoc.Default.Register<ProfilesViewModel>();
            SimpleIoc.Default.Register<RadioStackViewModel>();
            SimpleIoc.Default.Register<SceneryCfgViewModel>();
            SimpleIoc.Default.Register<SelectDatabaseObjectDialogViewModel>();
            SimpleIoc.Default.Register<SimSettingsDialogViewModel>();
            SimpleIoc.Default.Register<SystemsViewModel>();
            SimpleIoc.Default.Register<TextEditorViewModel>();
            // TimeViewModel registers its Messenger handlers in its constructor, so those handlers
            // exist only after the first resolution, for example through the Time property.
            SimpleIoc.Default.Register<TimeViewModel>();
            SimpleIoc.Default.Register<WeatherViewModel>();
            SimpleIoc.Default.Register<PlacemarkDialogViewModel>();
            SimpleIoc.Default.Register<WorldCameraDialogViewModel>();
            SimpleIoc.Default.Register<ImageViewModel>();
            SimpleIoc.Default.Register<FpsViewModel>();
            SimpleIoc.Default.Register<InstrumentsViewModel>();
            SimpleIoc.Default.Register<AirportPublishersDialogViewModel>();
            SimpleIoc.Default.Register<DllExeViewModel>();
            SimpleIoc.Default.Register<G1000ViewModel>();
            SimpleIoc.Default.Register<VSpeedsDialogViewModel>();
            SimpleIoc.Default.Register<UpdateDialogViewModel>();
            SimpleIoc.Default.Register<TestDialogViewModel>();
        }

        public MainViewModel Main
        {
            get
            {
                // Asking with the key "Main" caches a keyed instance, which is separate from the
                // one an unkeyed GetInstance call would return; every read of this property gets
                // the same keyed object.
                return ServiceLocator.Current.GetInstance<MainViewModel>("Main");
            }
        }

        public FlightsViewModel Flights
        {
            get
            {
                // An unkeyed GetInstance returns the container's single cached instance, so every
                // binding to this property shares one FlightsViewModel; the getters below behave
                // the same way.
                return ServiceLocator.Current.GetInstance<FlightsViewModel>();
            }
        }

        public FlightPlansViewModel FlightPlans
        {
            get
            {
                return ServiceLocator.Current.GetInstance<FlightPlansViewModel>();
            }
        }

        public ProfilesViewModel Profiles
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ProfilesViewModel>();
            }
        }

        public MapViewModel Map
        {
            get
            {
                // The first read constructs the view model and its dependencies, so any failure in
                // that constructor shows up here, inside the getter.
                return ServiceLocator.Current.GetInstance<MapViewModel>();
            }
        }

        public PdfViewModel Pdf
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PdfViewModel>();
            }
        }

        public TextEditorViewModel TextEditor
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TextEditorViewModel>();
            }
        }

        public AircraftVariationsViewModel AircraftVariations
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AircraftVariationsViewModel>();
            }
        }

        public SystemsViewModel Systems
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SystemsViewModel>();
            }
        }

        public PositionViewModel Position
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PositionViewModel>();
            }
        }

        public AirportsViewModel Airports
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AirportsViewModel>();
            }
        }

        public TimeViewModel Time
        {
            get
            {
                // Resolving this also resolves its two services, and its Messenger handlers start
                // receiving flight and connection messages from then on.
                return ServiceLocator.Current.GetInstance<TimeViewModel>();
            }
        }

        public WeatherViewModel Weather
        {
            get
            {
                return ServiceLocator.Current.GetInstance<WeatherViewModel>();
            }
        }

        public FuelViewModel Fuel
        {
            get
            {
                return ServiceLocator.Current.GetInstance<FuelViewModel>();
            }
        }

        public SimSettingsDialogViewModel SimSettings
        {
            get
            {
                // Dialog view models are shared instances too, so state left from one use of a
                // dialog is still present when the same dialog is opened again.
                return ServiceLocator.Current.GetInstance<SimSettingsDialogViewModel>();
            }
        }

        public ProfileSettingsDialogViewModel ProfileSettings
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ProfileSettingsDialogViewModel>();
            }
        }

        public NotifyDialogViewModel NotifyDialog
        {
            get
            {
                return ServiceLocator.Current.GetInstance<NotifyDialogViewModel>();
            }
        }

        public SelectDatabaseObjectDialogViewModel SelectDatabaseObject
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SelectDatabaseObjectDialogViewModel>();
            }
        }

        public MinimumZoomLevelsDialogViewModel MinimumZoomLevels
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MinimumZoomLevelsDialogViewModel>();
            }
        }

        public AiSettingsDialogViewModel AiSettings
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AiSettingsDialogViewModel>();
            }
        }

        public RadioStackViewModel RadioStack
        {
            get
            {
                return ServiceLocator.Current.GetInstance<RadioStackViewModel>();
            }
        }

        public LaunchEntryDialogViewModel LaunchEntry
        {
            get
            {
                return ServiceLocator.Current.GetInstance<LaunchEntryDialogViewModel>();
            }
        }

        public LaunchViewModel Launch
        {
            get
            {
                return ServiceLocator.Current.GetInstance<LaunchViewModel>();
            }
        }

        public TestDialogViewModel TestDialog
        {
            get
            {
                // Returns the instance registered last in the static constructor; a view model
                // reached here must be registered above, or resolution fails.
                return ServiceLocator.Current.GetInstance<TestDialogViewModel>();
            }
        }

        public SceneryCfgViewModel SceneryCfg
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SceneryCfgViewModel>();
            }
        }

        public PlacemarkDialogViewModel Placemark
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PlacemarkDialogViewModel>();
            }
        }

        public WorldCameraDialogViewModel WorldCamera
        {
            get
            {
                return ServiceLocator.Current.GetInstance<WorldCameraDialogViewModel>();
            }
        }

        public ImageViewModel Image
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ImageViewModel>();
            }
        }

        public FpsViewModel Fps
        {
            get
            {
                return ServiceLocator.Current.GetInstance<FpsViewModel>();
            }
        }

        public InstrumentsViewModel Instruments
        {
            get
            {
                return ServiceLocator.Current.GetInstance<InstrumentsViewModel>();
            }
        }

        public AirportPublishersDialogViewModel AirportPublishers
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AirportPublishersDialogViewModel>();
            }
        }

        public DllExeViewModel DllExe
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DllExeViewModel>();
            }
        }

        public G1000ViewModel G1000
        {
            get
            {
                return ServiceLocator.Current.GetInstance<G1000ViewModel>();
            }
        }

        public VSpeedsDialogViewModel VSpeeds
        {
            get
            {
                return ServiceLocator.Current.GetInstance<VSpeedsDialogViewModel>();
            }
        }

        public UpdateDialogViewModel Update
        {
            get
            {
                // As with every getter here, adding a view model takes a registration in the
                // static constructor and a property like this one.
                return ServiceLocator.Current.GetInstance<UpdateDialogViewModel>();
            }
        }

        public static void Cleanup()
        {
        }
    }
}
