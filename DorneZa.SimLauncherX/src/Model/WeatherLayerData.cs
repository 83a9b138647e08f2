/*
 * Holds wind heading, wind speed and temperature for one weather layer as observable properties,
 * so bound views update when a value changes. Each setter returns early on an equal value and
 * otherwise raises the changing and changed events around the write.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GalaSoft.MvvmLight;


namespace DorneZa.SimLauncherX.Model
{
    public class WeatherLayerData : ObservableObject
    {
        #region Properties

        #region WindHeading

        public const String WindHeadingPropertyName = "WindHeading";

        /// <summary>
        /// Not range-checked; any double is stored as given.
        /// </summary>
        private double windHeading;

        public double WindHeading
        {
            get
            {
                return windHeading;
            }

            set
            {
                // Doubles are compared exactly, so even a tiny difference raises notifications.
                if (windHeading == value)
                {
                    return;
                }

                RaisePropertyChanging(WindHeadingPropertyName);

                windHeading = value;

                RaisePropertyChanged(WindHeadingPropertyName);
            }
        }

        #endregion  

        #region WindSpeed

        public const String WindSpeedPropertyName = "WindSpeed";

        private double windSpeed;

        public double WindSpeed
        {
            get
            {
                return windSpeed;
            }

            set
            {
                if (windSpeed == value)
                {
                    return;
                }

                RaisePropertyChanging(WindSpeedPropertyName);

                windSpeed = value;

                RaisePropertyChanged(WindSpeedPropertyName);
            }
        }

        #endregion       

        #region Temperature

        public const String TemperaturePropertyName = "Temperature";

        private double temperature;

        public double Temperature
        {
            get
            {
                return temperature;
            }

            set
            {
                if (temperature == value)
                {
                    return;
                }

                RaisePropertyChanging(TemperaturePropertyName);

                temperature = value;

                RaisePropertyChanged(TemperaturePropertyName);
            }
        }

        #endregion

        #endregion
        #region Methods
       
        /// <summary>
        /// MemberwiseClone copies the three values into a new object without running any setter, so
        /// no change events are raised; later edits to the copy leave the original untouched.
        /// </summary>
        public WeatherLayerData Clone()
        {
            return this.MemberwiseClone() as WeatherLayerData;
        }
        
        #endregion          
    }
}
