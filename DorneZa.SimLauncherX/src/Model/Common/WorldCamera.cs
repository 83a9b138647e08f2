/*
 * Represents a named simulator world camera with a position, an altitude held in metres and feet,
 * and a camera slot number, and writes it to INI files. Save and Validate both ask for the current
 * profile through the MVVM Light messenger and derive the camera folder from the profile's
 * simulator config path. Save registers the title under the slot number in the shared
 * world_cameras.INI list, then writes the coordinates to an INI named after the title. Validate
 * runs on every title change and checks that the title is usable as a file name and, for new or
 * renamed cameras, that no file of that name exists.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using NLog;
using Telerik.Windows.Controls;
using ColumnDefinition = System.Windows.Controls.ColumnDefinition;
using Grid = System.Windows.Controls.Grid;
using RowDefinition = System.Windows.Controls.RowDefinition;
using StackPanel = System.Windows.Controls.StackPanel;
using TextBlock = System.Windows.Controls.TextBlock;

#endregion

// ReSharper disable CheckNamespace

namespace DorneZa.SimLauncherX.Model.Common
{
    public class WorldCamera : ObservableINotifyDataErrorInfoObject, ILocation
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region Title

        public const string TitlePropertyName = "Title";
        private string title = string.Empty;
        /// <summary>
        /// OriginalTitle and IsNew are set from outside and read here only by Validate, to decide
        /// whether the duplicate-file check applies.
        /// </summary>
        private string originalTitle;
        private bool isNew;

        public string Title
        {
            get { return title; }
            set
            {
                if (title == value) return;

                RaisePropertyChanging(TitlePropertyName);
                title = value;
                // Validation runs before PropertyChanged, so listeners reacting to the change
                // already see the errors for the new title.
                Validate();
                RaisePropertyChanged(TitlePropertyName);
            }
        }

        public string OriginalTitle
        {
            get { return originalTitle; }
            set { originalTitle = value; }
        }

        public bool IsNew
        {
            get { return isNew; }
            set { isNew = value; }
        }

        #endregion

        #region CameraNumber

        public const string CameraNumberPropertyName = "CameraNumber";
        private int cameraNumber;

        public int CameraNumber
        {
            get { return cameraNumber; }
            set
            {
                if (cameraNumber == value) return;

                RaisePropertyChanging(CameraNumberPropertyName);
                cameraNumber = value;
                RaisePropertyChanged(CameraNumberPropertyName);
            }
        }

        #endregion

        #region LocationProperty

        public const string LocationPropertyName = "Location";
        private GeoLocation location;

        public GeoLocation Location
        {
            // Built lazily from latitude and longitude when no location has been assigned or the
            // coordinates have changed since it was built.
            get { return (location != null && location.Latitude == latitude && location.Longitude == longitude) ? location : (location = new GeoLocation(latitude, longitude)); }

            // The coordinates are copied through the Latitude and Longitude setters, so each
            // raises its own notifications too; because they now match, the getter keeps returning
            // this instance.
            set
            {
                if (location == value) return;

                RaisePropertyChanging(LocationPropertyName);
                location = value;
                if (location != null)
                {
                    Latitude = location.Latitude;
                    Longitude = location.Longitude;
                }
                RaisePropertyChanged(LocationPropertyName);
            }
        }

        public double Heading { get; set; }

        public double MagneticVariation { get; set; }

        #endregion LocationProperty

        public void Save()
        {
            Profile myProfile = null;
            // MVVM Light delivers the message synchronously, so myProfile is filled before the
            // next line only if some recipient invokes the callback; with no profile, Save does
            // nothing.
            Messenger.Default.Send(new RequestCurrentProfileMessage(this, (p) => { myProfile = p; }));
            if (myProfile == null) return;

            string simPath = myProfile.SimCfgPath;
            // Goes two folders up from the simulator config path: 'C:\Sim\Cfg\sim.cfg' gives
            // 'C:\Sim\EZCA\db\world\world_cameras.INI'. Trimming backslashes first stops a
            // trailing one from costing a folder level in GetDirectoryName.
            string cameraPath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(simPath.Trim(new char[] { '\\' }))), @"EZCA\db\world\world_cameras.INI");
            if (!File.Exists(cameraPath))
            {
                logger.Trace("Cannot find world cameras file: {0}", cameraPath);
                return;
            }
            try
            {
                // Registers the title under the camera number key in the present_world_camera
                // section of the shared list file.
                SimIniData.IniWrite(cameraPath, "present_world_camera", cameraNumber.ToString(), title);

                // The per-camera file sits beside the list file and is named after the title, the
                // same name Validate checks for an existing file.
                cameraPath = Path.Combine(Path.GetDirectoryName(cameraPath), string.Format("{0}.ini", title));
                // Degrees are stored as radians: 45 gives 45 × π / 180 ≈ 0.7854. Altitude is
                // written from the metre field.
                SimIniData.IniWrite(cameraPath, "CAMERA", "LAT", latitude * Math.PI / 180);
                SimIniData.IniWrite(cameraPath, "CAMERA", "LON", longitude * Math.PI / 180);
                SimIniData.IniWrite(cameraPath, "CAMERA", "ALT", altitude);
            }
            catch
            {
                // Any exception from the writes is logged at trace level and not rethrown.
                logger.Trace("Error saving world camera file", title);
                return;
            }
        }

        #region Latitude

        public const string LatitudePropertyName = "Latitude";
        private double latitude;

        public double Latitude
        {
            get { return latitude; }
            set
            {
                if (latitude == value) return;

                RaisePropertyChanging(LatitudePropertyName);
                latitude = value;
                RaisePropertyChanged(LatitudePropertyName);
            }
        }

        #endregion

        #region Longitude

        public const string LongitudePropertyName = "Longitude";
        private double longitude;

        public double Longitude
        {
            get { return longitude; }
            set
            {
                if (longitude == value) return;

                RaisePropertyChanging(LongitudePropertyName);
                longitude = value;
                RaisePropertyChanged(LongitudePropertyName);
            }
        }

        #endregion

        #region Altitude

        public const string AltitudePropertyName = "Altitude";
        private double altitude;

        public double Altitude
        {
            get { return altitude; }
            set
            {
                if (altitude == value) return;

                RaisePropertyChanging(AltitudePropertyName);
                altitude = value;
                // Keeps the feet field in step without raising an AltitudeInFeet notification: 100
                // m gives 328.08399 ft.
                altitudeInFeet = altitude * 3.2808399;
                RaisePropertyChanged(AltitudePropertyName);
            }
        }

        #endregion

        #region AltitudeInFeet

        public const string AltitudeInFeetPropertyName = "AltitudeInFeet";
        private double altitudeInFeet;

        public double AltitudeInFeet
        {
            get { return altitudeInFeet; }
            set
            {
                if (altitudeInFeet == value) return;

                RaisePropertyChanging(AltitudeInFeetPropertyName);
                altitudeInFeet = value;
                // The reverse conversion, again updating only the backing field: 1000 ft gives
                // about 304.8 m.
                altitude = altitudeInFeet / 3.2808399;
                RaisePropertyChanged(AltitudeInFeetPropertyName);
            }
        }

        #endregion

        public WorldCamera Clone()
        {
            // Shallow copy: the clone shares the cached GeoLocation, and a later Location read on
            // either copy rebuilds it only if that copy's coordinates no longer match.
            return MemberwiseClone() as WorldCamera;
        }

        private Grid BasicToolTip
        {
            get
            {
                Grid grid = new Grid();
                // Three auto-height rows hold the title, then the separator and drag hint when
                // they are shown.
                for (int i = 0; i < 3; i++) grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                for (int i = 0; i < 1; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto), SharedSizeGroup = string.Format("ToolTipColumn_{0}", i.ToString()) });

                TextBlock textBlock = new TextBlock { Text = string.Format("World camera {0}", Title), FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center };
                textBlock.SetValue(Grid.ColumnSpanProperty, 2);
                grid.Children.Add(textBlock);

                // The separator and drag hint are added only while the SimConnect status is Red;
                // otherwise the tooltip shows just the title row.
                if (SimConnectService.simConnectService.Status == SimConnectStatuses.Red)
                {
                    RadMenuItem separatorLine = new RadMenuItem { IsSeparator = true };
                    separatorLine.SetValue(Grid.RowProperty, 1);
                    separatorLine.SetValue(Grid.ColumnSpanProperty, 2);
                    grid.Children.Add(separatorLine);

                    textBlock = new TextBlock { Text = "Click to drag to new location", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Center };
                    textBlock.SetValue(Grid.ColumnSpanProperty, 2);
                    textBlock.SetValue(Grid.RowProperty, 2);
                    grid.Children.Add(textBlock);
                }

                return grid;
            }
        }

        public FrameworkElement ToolTip
        {
            get
            {
                // A fresh panel is built on every read and made a shared-size scope, so the column
                // group from BasicToolTip sizes together with matching groups in its other
                // children. Reading Location here may rebuild the cached GeoLocation if the
                // coordinates have changed.
                StackPanel stackpanel = new StackPanel();
                Grid.SetIsSharedSizeScope(stackpanel, true);

                Grid grid = BasicToolTip;
                stackpanel.Children.Add(grid);

                Grid aircraftInfo = Location.GetUserAircraftToolTip();
                if (aircraftInfo != null)
                    stackpanel.Children.Add(aircraftInfo);

                return stackpanel;
            }
        }


        #region Validate

        /// <summary>
        /// Asks for the current profile first; without one it returns before ClearErrors, leaving
        /// any earlier errors in place.
        /// </summary>
        public void Validate()
        {
            Profile myProfile = null;
            Messenger.Default.Send(new RequestCurrentProfileMessage(this, (p) => { myProfile = p; }));
            if (myProfile == null) return;
            List<string> titleErrors = new List<string>();

            ClearErrors();

            // The checks run in order and stop at the first failure, so a title gets at most one
            // error: empty or whitespace, then characters from Path.GetInvalidFileNameChars, then
            // an existing file.
            if (string.IsNullOrWhiteSpace(title))
            {
                titleErrors.Add("Title cannot be empty");
            }
            else if (title.Any(x => Path.GetInvalidFileNameChars().Contains(x)))
            {
                titleErrors.Add("Title contains invalid file name characters");
            }
            else if (isNew || (title != originalTitle))
            {
                // Only a new camera or a changed title reaches this check, so an existing camera
                // keeping its own title does not collide with its own file. The path is built as
                // in Save, so the title 'Tower' gives ...\EZCA\db\world\Tower.INI.
                string cameraPath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(myProfile.SimCfgPath.Trim(new char[] { '\\' }))), string.Format(@"EZCA\db\world\{0}.INI", title));
                if (File.Exists(cameraPath))
                {
                    titleErrors.Add("World camera already exists");
                }
            }

            SetErrors(TitlePropertyName, titleErrors);

            // Each recorded error is written to the log at trace level.
            if (HasErrors)
            {
                logger.Trace("World camera has errors:");
                foreach (var error in GetErrors())
                {
                    logger.Trace(error);
                }
            }
        }

        #endregion
    }
}
