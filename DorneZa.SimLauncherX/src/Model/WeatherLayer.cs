/*
 * Holds the state of one weather layer for data binding. Altitude, Visible, SelectedTime and
 * FileLocation each check the new value against the old one and raise the changing and changed
 * events only when it differs. Id is not stored: it is computed from Altitude on every read and
 * raises no event of its own. Changing Altitude therefore raises only the Altitude events, even
 * though Id follows it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GalaSoft.MvvmLight;


namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// Observable altitude layer with a visibility flag; hidden by default until Visible is set.
    /// </summary>
    public class WeatherLayer : ObservableObject
    {
        #region Fields

        #region Altitude

        public const String AltitudePropertyName = "Altitude";

        private Double altitude;
        public Double Altitude
        {
            get
            {
                return altitude;
            }

            set
            {
                // The doubles are compared exactly, so setting the same value returns before any
                // event.
                if (altitude == value)
                {
                    return;
                }

                RaisePropertyChanging(AltitudePropertyName);

                altitude = value;

                RaisePropertyChanged(AltitudePropertyName);
            }
        }

        #endregion


        #region Visible

        public const String VisiblePropertyName = "Visible";

        private Boolean visible = false;
        public Boolean Visible
        {
            get
            {
                return visible;
            }

            set
            {
                if (visible == value)
                {
                    return;
                }

                RaisePropertyChanging(VisiblePropertyName);

                visible = value;

                RaisePropertyChanged(VisiblePropertyName);
            }
        }
        #endregion


        #region Id

        /// <summary>
        /// The layer's index among the weather layer altitudes ("0" is the surface layer), as the
        /// map's layer commands name it.
        /// </summary>
        public String Id
        {
            get
            {
                // The altitude must equal an entry in the list exactly. For example, an altitude
                // at position 2 gives "2". An altitude missing from the list makes IndexOf return
                // -1, so Id reads "-1".
                return WeatherStation.WeatherLayerAltitudes.IndexOf(altitude).ToString();
            }
        }

        #endregion


        #region SelectedTime

        public const String SelectedTimePropertyName = "SelectedTime";

        private DateTime selectedTime;
        public DateTime SelectedTime
        {
            get
            {
                return selectedTime;
            }

            set
            {
                // DateTime equality compares only ticks, so a value that differs only in Kind
                // counts as unchanged and raises no event.
                if (selectedTime == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedTimePropertyName);

                selectedTime = value;

                RaisePropertyChanged(SelectedTimePropertyName);
            }
        }

        #endregion


        #region FileLocation

        public const String FileLocationPropertyName = "FileLocation";

        private String fileLocation = String.Empty;
        public String FileLocation
        {
            get
            {
                return fileLocation;
            }

            set
            {
                // The comparison is ordinal and case-sensitive, so a path that differs only in
                // letter case still counts as a change.
                if (fileLocation == value)
                {
                    return;
                }

                RaisePropertyChanging(FileLocationPropertyName);

                fileLocation = value;

                RaisePropertyChanged(FileLocationPropertyName);
            }
        }

        #endregion

        #endregion
    }
}
