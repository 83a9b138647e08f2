/*
 * Backs a dialog for editing the minimum zoom levels of map features: airports and their parts,
 * navigation aids and routes, and many airspace classes. The constructor copies each stored value
 * from Settings.Default into a private field through its public property, so bound controls are
 * notified. Every setter that actually changes a value raises change events and sets the shared
 * isDirty flag. The Save and Undo commands are enabled only while that flag is set. Save closes
 * the dialog held in the public MinimumZoomLevelsDialog field and writes the fields back to
 * Settings.Default. Undo reloads from Settings.Default.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.Views;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// Each editable value has three parts: a public uint property for binding, a matching public
    /// name constant, and a private backing field. Edited values stay in memory. Settings.Default
    /// is read only in LoadSettings and written only in SaveSettings. The setters do no range
    /// checking, so any uint value, including 0, is stored as given.
    /// </summary>
    public class MinimumZoomLevelsDialogViewModel : ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// These initial values are not the effective defaults, because the constructor overwrites
        /// every field from Settings.Default before any caller can read them. They only act as the
        /// comparison base for that first load. For example, if the stored airport level is 8, the
        /// setter sees 8 == 8 and returns without events. If it is 10, the setter raises events,
        /// stores 10 and sets isDirty, which LoadSettings then clears.
        /// </summary>
        private uint minimumZoomLevelAirports = 8;
        private uint minimumZoomLevelParkings = 12;
        private uint minimumZoomLevelRunways = 12;
        private uint minimumZoomLevelHelipads = 8;
        private uint minimumZoomLevelTaxiways = 14;

        /// <summary>
        /// Navigation-aid and route levels. Two of them are persisted under differently named
        /// settings keys: intersections under MinZoomLevelWaypoints and approaches under
        /// MinZoomLevelApproach. A rename must therefore be made in both LoadSettings and
        /// SaveSettings.
        /// </summary>
        private uint minimumZoomLevelVors = 8;
        private uint minimumZoomLevelNdbs = 8;
        private uint minimumZoomLevelIlss = 8;
        private uint minimumZoomLevelMarkers = 8;
        private uint minimumZoomLevelIntersections = 9;
        private uint minimumZoomLevelJetAirways = 8;
        private uint minimumZoomLevelVictorAirways = 8;
        private uint minimumZoomLevelApproaches = 7;

        /// <summary>
        /// Airspace levels. A, G and Center start at 5 and the rest at 7, though the constructor
        /// replaces these values just like the fields above.
        /// </summary>
        private uint minimumZoomLevelAirspaceA = 5;
        private uint minimumZoomLevelAirspaceB = 7;
        private uint minimumZoomLevelAirspaceC = 7;
        private uint minimumZoomLevelAirspaceD = 7;
        private uint minimumZoomLevelAirspaceE = 7;
        private uint minimumZoomLevelAirspaceF = 7;
        private uint minimumZoomLevelAirspaceG = 5;
        private uint minimumZoomLevelAirspaceAlert = 7;
        private uint minimumZoomLevelAirspaceCenter = 5;
        private uint minimumZoomLevelAirspaceDanger = 7;
        private uint minimumZoomLevelAirspaceMOA = 7;
        private uint minimumZoomLevelAirspaceModeC = 7;
        private uint minimumZoomLevelAirspaceNationalPark = 7;
        private uint minimumZoomLevelAirspaceProhibited = 7;
        private uint minimumZoomLevelAirspaceRadar = 7;
        private uint minimumZoomLevelAirspaceRestricted = 7;
        private uint minimumZoomLevelAirspaceTraining = 7;
        private uint minimumZoomLevelAirspaceWarning = 7;

        /// <summary>
        /// Set to true by any setter whose value differs from the current one. Cleared at the end
        /// of LoadSettings and at the end of SaveSettings. Both commands' can-execute checks return
        /// this flag, so it alone decides whether Save and Undo are available.
        /// </summary>
        private bool isDirty;
        #endregion

        #region Public Properties
        /// <summary>
        /// Passed to RaisePropertyChanging and RaisePropertyChanged. The string must equal the
        /// property name exactly, or bindings to the property will not refresh. The same rule holds
        /// for every name constant below.
        /// </summary>
        public const string MinimumZoomLevelAirportsPropertyName = "MinimumZoomLevelAirports";

        /// <summary>
        /// Template for all the properties that follow. A setter with a new value raises
        /// PropertyChanging, stores the value, marks the view model dirty and then raises
        /// PropertyChanged.
        /// </summary>
        public uint MinimumZoomLevelAirports
        {
            get { return minimumZoomLevelAirports; }
            set
            {
                // Writing the current value again returns here without raising events or marking
                // dirty. Re-entering the same number in the dialog therefore does not enable Save.
                if (minimumZoomLevelAirports == value)
                {
                    return;
                }

                // Raised while the field still holds the old value, so PropertyChanging listeners
                // can read the value being replaced.
                RaisePropertyChanging(MinimumZoomLevelAirportsPropertyName);
                minimumZoomLevelAirports = value;
                // Set before PropertyChanged fires, so a handler of that event that queries either
                // command's can-execute already sees true.
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirportsPropertyName);
            }
        }

        public const string MinimumZoomLevelParkingsPropertyName = "MinimumZoomLevelParkings";

        /// <summary>
        /// Starts at 12 and maps to MinZoomLevelParkings. It uses the same guarded setter as
        /// MinimumZoomLevelAirports.
        /// </summary>
        public uint MinimumZoomLevelParkings
        {
            get { return minimumZoomLevelParkings; }
            set
            {
                if (minimumZoomLevelParkings == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelParkingsPropertyName);
                minimumZoomLevelParkings = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelParkingsPropertyName);
            }
        }

        public const string MinimumZoomLevelRunwaysPropertyName = "MinimumZoomLevelRunways";

        public uint MinimumZoomLevelRunways
        {
            get { return minimumZoomLevelRunways; }
            set
            {
                if (minimumZoomLevelRunways == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelRunwaysPropertyName);
                minimumZoomLevelRunways = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelRunwaysPropertyName);
            }
        }

        public const string MinimumZoomLevelHelipadsPropertyName = "MinimumZoomLevelHelipads";

        public uint MinimumZoomLevelHelipads
        {
            get { return minimumZoomLevelHelipads; }
            set
            {
                if (minimumZoomLevelHelipads == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelHelipadsPropertyName);
                minimumZoomLevelHelipads = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelHelipadsPropertyName);
            }
        }

        public const string MinimumZoomLevelTaxiwaysPropertyName = "MinimumZoomLevelTaxiways";

        /// <summary>
        /// Starts at 14, the highest initial value in the class, and maps to MinZoomLevelTaxiways.
        /// </summary>
        public uint MinimumZoomLevelTaxiways
        {
            get { return minimumZoomLevelTaxiways; }
            set
            {
                if (minimumZoomLevelTaxiways == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelTaxiwaysPropertyName);
                minimumZoomLevelTaxiways = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelTaxiwaysPropertyName);
            }
        }

        public const string MinimumZoomLevelVorsPropertyName = "MinimumZoomLevelVors";

        public uint MinimumZoomLevelVors
        {
            get { return minimumZoomLevelVors; }
            set
            {
                if (minimumZoomLevelVors == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelVorsPropertyName);
                minimumZoomLevelVors = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelVorsPropertyName);
            }
        }

        public const string MinimumZoomLevelNdbsPropertyName = "MinimumZoomLevelNdbs";

        public uint MinimumZoomLevelNdbs
        {
            get { return minimumZoomLevelNdbs; }
            set
            {
                if (minimumZoomLevelNdbs == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelNdbsPropertyName);
                minimumZoomLevelNdbs = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelNdbsPropertyName);
            }
        }

        public const string MinimumZoomLevelIlssPropertyName = "MinimumZoomLevelIlss";

        public uint MinimumZoomLevelIlss
        {
            get { return minimumZoomLevelIlss; }
            set
            {
                if (minimumZoomLevelIlss == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelIlssPropertyName);
                minimumZoomLevelIlss = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelIlssPropertyName);
            }
        }

        public const string MinimumZoomLevelMarkersPropertyName = "MinimumZoomLevelMarkers";

        public uint MinimumZoomLevelMarkers
        {
            get { return minimumZoomLevelMarkers; }
            set
            {
                if (minimumZoomLevelMarkers == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelMarkersPropertyName);
                minimumZoomLevelMarkers = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelMarkersPropertyName);
            }
        }

        public const string MinimumZoomLevelIntersectionsPropertyName = "MinimumZoomLevelIntersections";

        /// <summary>
        /// Exposed as intersections but loaded from and saved to MinZoomLevelWaypoints. The
        /// property and the settings key do not share a name.
        /// </summary>
        public uint MinimumZoomLevelIntersections
        {
            get { return minimumZoomLevelIntersections; }
            set
            {
                if (minimumZoomLevelIntersections == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelIntersectionsPropertyName);
                minimumZoomLevelIntersections = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelIntersectionsPropertyName);
            }
        }

        public const string MinimumZoomLevelJetAirwaysPropertyName = "MinimumZoomLevelJetAirways";

        public uint MinimumZoomLevelJetAirways
        {
            get { return minimumZoomLevelJetAirways; }
            set
            {
                if (minimumZoomLevelJetAirways == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelJetAirwaysPropertyName);
                minimumZoomLevelJetAirways = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelJetAirwaysPropertyName);
            }
        }

        public const string MinimumZoomLevelVictorAirwaysPropertyName = "MinimumZoomLevelVictorAirways";

        public uint MinimumZoomLevelVictorAirways
        {
            get { return minimumZoomLevelVictorAirways; }
            set
            {
                if (minimumZoomLevelVictorAirways == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelVictorAirwaysPropertyName);
                minimumZoomLevelVictorAirways = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelVictorAirwaysPropertyName);
            }
        }

        public const string MinimumZoomLevelApproachesPropertyName = "MinimumZoomLevelApproaches";

        /// <summary>
        /// Exposed in the plural but stored under the singular key MinZoomLevelApproach, in both
        /// LoadSettings and SaveSettings.
        /// </summary>
        public uint MinimumZoomLevelApproaches
        {
            get { return minimumZoomLevelApproaches; }
            set
            {
                if (minimumZoomLevelApproaches == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelApproachesPropertyName);
                minimumZoomLevelApproaches = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelApproachesPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceAPropertyName = "MinimumZoomLevelAirspaceA";

        /// <summary>
        /// First of the airspace properties. Each one maps to the settings key formed as
        /// MinZoomLevelAirspace plus the same suffix.
        /// </summary>
        public uint MinimumZoomLevelAirspaceA
        {
            get { return minimumZoomLevelAirspaceA; }
            set
            {
                if (minimumZoomLevelAirspaceA == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceAPropertyName);
                minimumZoomLevelAirspaceA = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceAPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceBPropertyName = "MinimumZoomLevelAirspaceB";

        public uint MinimumZoomLevelAirspaceB
        {
            get { return minimumZoomLevelAirspaceB; }
            set
            {
                if (minimumZoomLevelAirspaceB == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceBPropertyName);
                minimumZoomLevelAirspaceB = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceBPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceCPropertyName = "MinimumZoomLevelAirspaceC";

        public uint MinimumZoomLevelAirspaceC
        {
            get { return minimumZoomLevelAirspaceC; }
            set
            {
                if (minimumZoomLevelAirspaceC == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceCPropertyName);
                minimumZoomLevelAirspaceC = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceCPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceDPropertyName = "MinimumZoomLevelAirspaceD";

        public uint MinimumZoomLevelAirspaceD
        {
            get { return minimumZoomLevelAirspaceD; }
            set
            {
                if (minimumZoomLevelAirspaceD == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceDPropertyName);
                minimumZoomLevelAirspaceD = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceDPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceEPropertyName = "MinimumZoomLevelAirspaceE";

        public uint MinimumZoomLevelAirspaceE
        {
            get { return minimumZoomLevelAirspaceE; }
            set
            {
                if (minimumZoomLevelAirspaceE == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceEPropertyName);
                minimumZoomLevelAirspaceE = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceEPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceFPropertyName = "MinimumZoomLevelAirspaceF";

        public uint MinimumZoomLevelAirspaceF
        {
            get { return minimumZoomLevelAirspaceF; }
            set
            {
                if (minimumZoomLevelAirspaceF == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceFPropertyName);
                minimumZoomLevelAirspaceF = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceFPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceGPropertyName = "MinimumZoomLevelAirspaceG";

        public uint MinimumZoomLevelAirspaceG
        {
            get { return minimumZoomLevelAirspaceG; }
            set
            {
                if (minimumZoomLevelAirspaceG == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceGPropertyName);
                minimumZoomLevelAirspaceG = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceGPropertyName);
            }
        }
        
        public const string MinimumZoomLevelAirspaceAlertPropertyName = "MinimumZoomLevelAirspaceAlert";

        public uint MinimumZoomLevelAirspaceAlert
        {
            get { return minimumZoomLevelAirspaceAlert; }
            set
            {
                if (minimumZoomLevelAirspaceAlert == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceAlertPropertyName);
                minimumZoomLevelAirspaceAlert = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceAlertPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceCenterPropertyName = "MinimumZoomLevelAirspaceCenter";

        /// <summary>
        /// Starts at 5, like classes A and G. The other airspace properties start at 7.
        /// </summary>
        public uint MinimumZoomLevelAirspaceCenter
        {
            get { return minimumZoomLevelAirspaceCenter; }
            set
            {
                if (minimumZoomLevelAirspaceCenter == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceCenterPropertyName);
                minimumZoomLevelAirspaceCenter = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceCenterPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceDangerPropertyName = "MinimumZoomLevelAirspaceDanger";

        public uint MinimumZoomLevelAirspaceDanger
        {
            get { return minimumZoomLevelAirspaceDanger; }
            set
            {
                if (minimumZoomLevelAirspaceDanger == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceDangerPropertyName);
                minimumZoomLevelAirspaceDanger = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceDangerPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceMOAPropertyName = "MinimumZoomLevelAirspaceMOA";

        public uint MinimumZoomLevelAirspaceMOA
        {
            get { return minimumZoomLevelAirspaceMOA; }
            set
            {
                if (minimumZoomLevelAirspaceMOA == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceMOAPropertyName);
                minimumZoomLevelAirspaceMOA = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceMOAPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceModeCPropertyName = "MinimumZoomLevelAirspaceModeC";

        public uint MinimumZoomLevelAirspaceModeC
        {
            get { return minimumZoomLevelAirspaceModeC; }
            set
            {
                if (minimumZoomLevelAirspaceModeC == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceModeCPropertyName);
                minimumZoomLevelAirspaceModeC = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceModeCPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceNationalParkPropertyName = "MinimumZoomLevelAirspaceNationalPark";

        public uint MinimumZoomLevelAirspaceNationalPark
        {
            get { return minimumZoomLevelAirspaceNationalPark; }
            set
            {
                if (minimumZoomLevelAirspaceNationalPark == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceNationalParkPropertyName);
                minimumZoomLevelAirspaceNationalPark = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceNationalParkPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceProhibitedPropertyName = "MinimumZoomLevelAirspaceProhibited";

        public uint MinimumZoomLevelAirspaceProhibited
        {
            get { return minimumZoomLevelAirspaceProhibited; }
            set
            {
                if (minimumZoomLevelAirspaceProhibited == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceProhibitedPropertyName);
                minimumZoomLevelAirspaceProhibited = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceProhibitedPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceRadarPropertyName = "MinimumZoomLevelAirspaceRadar";

        public uint MinimumZoomLevelAirspaceRadar
        {    
            get { return minimumZoomLevelAirspaceRadar; }
            set
            {
                if (minimumZoomLevelAirspaceRadar == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceRadarPropertyName);
                minimumZoomLevelAirspaceRadar = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceRadarPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceRestrictedPropertyName = "MinimumZoomLevelAirspaceRestricted";

        public uint MinimumZoomLevelAirspaceRestricted
        {
            get { return minimumZoomLevelAirspaceRestricted; }
            set
            {
                if (minimumZoomLevelAirspaceRestricted == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceRestrictedPropertyName);
                minimumZoomLevelAirspaceRestricted = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceRestrictedPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceTrainingPropertyName = "MinimumZoomLevelAirspaceTraining";

        public uint MinimumZoomLevelAirspaceTraining
        {
            get { return minimumZoomLevelAirspaceTraining; }
            set
            {
                if (minimumZoomLevelAirspaceTraining == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceTrainingPropertyName);
                minimumZoomLevelAirspaceTraining = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceTrainingPropertyName);
            }
        }

        public const string MinimumZoomLevelAirspaceWarningPropertyName = "MinimumZoomLevelAirspaceWarning";

        /// <summary>
        /// Last property in the load and save order. Any new property needs a line in LoadSettings,
        /// a line in SaveSettings and its own name constant, or it will not be persisted.
        /// </summary>
        public uint MinimumZoomLevelAirspaceWarning
        {
            get { return minimumZoomLevelAirspaceWarning; }
            set
            {
                if (minimumZoomLevelAirspaceWarning == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAirspaceWarningPropertyName);
                minimumZoomLevelAirspaceWarning = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAirspaceWarningPropertyName);
            }
        }
        /// <summary>
        /// Must be assigned by whoever creates the dialog before SaveCommand runs, because the save
        /// action dereferences it. UndoCommand does not use it. It is a plain field, so assigning
        /// it raises no change notification.
        /// </summary>
        public MinimumZoomLevelsDialog MinimumZoomLevelsDialog;
        #endregion

        #region Commands
        /// <summary>
        /// Created on first access of SaveCommand and then reused.
        /// </summary>
        private RelayCommand saveCommand;

        /// <summary>
        /// Gets the SaveCommand.
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                // The null-coalescing assignment builds the command once. Every later get returns
                // the same instance, so bindings and any code calling RaiseCanExecuteChanged refer
                // to one object.
                return saveCommand
                    ?? (saveCommand = new RelayCommand(() =>
                    {
                        // The dialog result is set and the dialog closed before the settings are
                        // written. If SaveSettings throws, the dialog is already closed by then.
                        MinimumZoomLevelsDialog.DialogResult = true;
                        MinimumZoomLevelsDialog.Close();
                        // Writes the in-memory fields to Settings.Default, persists them and
                        // clears isDirty.
                        SaveSettings();
                    },
                    () =>
                    {
                        // Save is available only after at least one value has changed since the
                        // last load or save. Opening the dialog and confirming without edits is
                        // not offered.
                        return isDirty;
                    }));
            }
        }

        /// <summary>
        /// Created lazily like saveCommand and reused once built.
        /// </summary>
        private RelayCommand undoCommand;

        /// <summary>
        /// Gets the UndoCommand.
        /// </summary>
        public RelayCommand UndoCommand
        {
            get
            {
                return undoCommand
                    ?? (undoCommand = new RelayCommand(() =>
                    {
                        // Reverts every value to what Settings.Default currently holds, discarding
                        // all edits since the last load or save. The dialog stays open. Each
                        // property that differs raises its change events so the bound controls
                        // show the stored values again.
                        LoadSettings();
                    },
                    () =>
                    {
                        // Undo is available under the same condition as Save, since there is
                        // nothing to revert while isDirty is false.
                        return isDirty;
                    }));
            }
        }        

        #endregion

        #region -- Constructors --
        public MinimumZoomLevelsDialogViewModel()
        {
            // Loading here replaces the field initializers with the stored settings and leaves
            // isDirty false. Both commands therefore start disabled.
            LoadSettings();
        }
        #endregion

        #region -- Public Methods --
        /// <summary>
        /// Assigns through the public properties, not the fields, so every changed value notifies
        /// the view. A side effect is that isDirty becomes true partway through whenever a stored
        /// value differs from the current one.
        /// </summary>
        public void LoadSettings()
        {
            MinimumZoomLevelAirports = Settings.Default.MinZoomLevelAirports;
            MinimumZoomLevelParkings = Settings.Default.MinZoomLevelParkings;
            MinimumZoomLevelRunways = Settings.Default.MinZoomLevelRunways;
            MinimumZoomLevelHelipads = Settings.Default.MinZoomLevelHelipads;
            MinimumZoomLevelTaxiways = Settings.Default.MinZoomLevelTaxiways;

            MinimumZoomLevelVors = Settings.Default.MinZoomLevelVors;
            MinimumZoomLevelNdbs = Settings.Default.MinZoomLevelNdbs;
            MinimumZoomLevelIlss = Settings.Default.MinZoomLevelIlss;
            MinimumZoomLevelMarkers = Settings.Default.MinZoomLevelMarkers;
            // Key mismatch: the intersections property reads the waypoints setting. The same
            // pairing must appear in SaveSettings.
            MinimumZoomLevelIntersections = Settings.Default.MinZoomLevelWaypoints;
            MinimumZoomLevelJetAirways = Settings.Default.MinZoomLevelJetAirways;
            MinimumZoomLevelVictorAirways = Settings.Default.MinZoomLevelVictorAirways;
            // Approaches reads the singular MinZoomLevelApproach key.
            MinimumZoomLevelApproaches = Settings.Default.MinZoomLevelApproach;

            // Airspace values are loaded in the same order in which the fields are declared. This
            // makes it easier to check that LoadSettings and SaveSettings cover the same set.
            MinimumZoomLevelAirspaceA = Settings.Default.MinZoomLevelAirspaceA;
            MinimumZoomLevelAirspaceB = Settings.Default.MinZoomLevelAirspaceB;
            MinimumZoomLevelAirspaceC = Settings.Default.MinZoomLevelAirspaceC;
            MinimumZoomLevelAirspaceD = Settings.Default.MinZoomLevelAirspaceD;
            MinimumZoomLevelAirspaceE = Settings.Default.MinZoomLevelAirspaceE;
            MinimumZoomLevelAirspaceF = Settings.Default.MinZoomLevelAirspaceF;
            MinimumZoomLevelAirspaceG = Settings.Default.MinZoomLevelAirspaceG;
            MinimumZoomLevelAirspaceAlert = Settings.Default.MinZoomLevelAirspaceAlert;
            MinimumZoomLevelAirspaceCenter = Settings.Default.MinZoomLevelAirspaceCenter;
            MinimumZoomLevelAirspaceDanger = Settings.Default.MinZoomLevelAirspaceDanger;
            MinimumZoomLevelAirspaceMOA = Settings.Default.MinZoomLevelAirspaceMOA;
            MinimumZoomLevelAirspaceModeC = Settings.Default.MinZoomLevelAirspaceModeC;
            MinimumZoomLevelAirspaceNationalPark = Settings.Default.MinZoomLevelAirspaceNationalPark;
            MinimumZoomLevelAirspaceProhibited = Settings.Default.MinZoomLevelAirspaceProhibited;
            MinimumZoomLevelAirspaceRadar = Settings.Default.MinZoomLevelAirspaceRadar;
            MinimumZoomLevelAirspaceRestricted = Settings.Default.MinZoomLevelAirspaceRestricted;
            MinimumZoomLevelAirspaceTraining = Settings.Default.MinZoomLevelAirspaceTraining;
            MinimumZoomLevelAirspaceWarning = Settings.Default.MinZoomLevelAirspaceWarning;
            // Needed because the property assignments above may have set isDirty. Without this
            // line, the dialog would open with Save and Undo enabled even though nothing was
            // edited.
            isDirty = false;
        }

        /// <summary>
        /// Reads the private fields directly, so it raises no change events and leaves the
        /// displayed values untouched. Each assignment must mirror a line in LoadSettings with the
        /// same key.
        /// </summary>
        public void SaveSettings()
        {
            Settings.Default.MinZoomLevelAirports = minimumZoomLevelAirports;
            Settings.Default.MinZoomLevelParkings = minimumZoomLevelParkings;
            Settings.Default.MinZoomLevelRunways = minimumZoomLevelRunways;
            Settings.Default.MinZoomLevelHelipads = minimumZoomLevelHelipads;
            Settings.Default.MinZoomLevelTaxiways = minimumZoomLevelTaxiways;

            Settings.Default.MinZoomLevelVors = minimumZoomLevelVors;
            Settings.Default.MinZoomLevelNdbs = minimumZoomLevelNdbs;
            Settings.Default.MinZoomLevelIlss = minimumZoomLevelIlss;
            Settings.Default.MinZoomLevelMarkers = minimumZoomLevelMarkers;
            // Counterpart of the load mapping: intersections are written to MinZoomLevelWaypoints.
            Settings.Default.MinZoomLevelWaypoints = minimumZoomLevelIntersections;
            Settings.Default.MinZoomLevelJetAirways = minimumZoomLevelJetAirways;
            Settings.Default.MinZoomLevelVictorAirways = minimumZoomLevelVictorAirways;
            // Approaches are written to the singular MinZoomLevelApproach key.
            Settings.Default.MinZoomLevelApproach = minimumZoomLevelApproaches;

            Settings.Default.MinZoomLevelAirspaceA = minimumZoomLevelAirspaceA;
            Settings.Default.MinZoomLevelAirspaceB = minimumZoomLevelAirspaceB;
            Settings.Default.MinZoomLevelAirspaceC = minimumZoomLevelAirspaceC;
            Settings.Default.MinZoomLevelAirspaceD = minimumZoomLevelAirspaceD;
            Settings.Default.MinZoomLevelAirspaceE = minimumZoomLevelAirspaceE;
            Settings.Default.MinZoomLevelAirspaceF = minimumZoomLevelAirspaceF;
            Settings.Default.MinZoomLevelAirspaceG = minimumZoomLevelAirspaceG;
            Settings.Default.MinZoomLevelAirspaceAlert = minimumZoomLevelAirspaceAlert;
            Settings.Default.MinZoomLevelAirspaceCenter = minimumZoomLevelAirspaceCenter;
            Settings.Default.MinZoomLevelAirspaceDanger = minimumZoomLevelAirspaceDanger;
            Settings.Default.MinZoomLevelAirspaceMOA = minimumZoomLevelAirspaceMOA;
            Settings.Default.MinZoomLevelAirspaceModeC = minimumZoomLevelAirspaceModeC;
            Settings.Default.MinZoomLevelAirspaceNationalPark = minimumZoomLevelAirspaceNationalPark;
            Settings.Default.MinZoomLevelAirspaceProhibited = minimumZoomLevelAirspaceProhibited;
            Settings.Default.MinZoomLevelAirspaceRadar = minimumZoomLevelAirspaceRadar;
            Settings.Default.MinZoomLevelAirspaceRestricted = minimumZoomLevelAirspaceRestricted;
            Settings.Default.MinZoomLevelAirspaceTraining = minimumZoomLevelAirspaceTraining;
            Settings.Default.MinZoomLevelAirspaceWarning = minimumZoomLevelAirspaceWarning;

            // Before this call the new values exist only in the in-memory Settings.Default object.
            // Save on the settings class persists them so they survive a restart.
            Settings.Default.Save();
            // Cleared only after Save returns. If Save throws, the flag stays true and the
            // commands remain enabled.
            isDirty = false;
        }
        #endregion
    }
}
