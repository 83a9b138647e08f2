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

        #endregion
    }
}
