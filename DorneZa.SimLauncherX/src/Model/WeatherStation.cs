/*
 * Describes one weather station for the map: id, name, location, METAR text and a list of
 * per-layer weather data. Each is an observable property that skips equal values and otherwise
 * raises changing and changed events. The ToolTip property builds a fresh WPF grid from the
 * current id, name and METAR every time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using GalaSoft.MvvmLight;

using Microsoft.WindowsAPICodePack.Dialogs;

using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    public class WeatherStation : ObservableObject
    {
        #region Properties

        public const String IdPropertyName = "Id";
        private String id = String.Empty;
        public String Id
        {
            get
            {
                return id;
            }

            set
            {
                // Strings compare by value, so assigning an identical id raises nothing.
                if (id == value)
                {
                    return;
                }

                RaisePropertyChanging(IdPropertyName);

                id = value;

                RaisePropertyChanged(IdPropertyName);
            }
        }

        public const String NamePropertyName = "Name";
        private String name = String.Empty;
        public String Name
        {
            get
            {
                return name;
            }

            set
            {
                if (name == value)
                {
                    return;
                }

                RaisePropertyChanging(NamePropertyName);

                name = value;

                RaisePropertyChanged(NamePropertyName);
            }
        }

        #region Location
        public const String LocationPropertyName = "Location";
        private GeoLocation location;
        public GeoLocation Location
        {
            get
            {
                return location;
            }

            set
            {
                // GeoLocation is compared with ==, so whether a new but equal location raises
                // events depends on how GeoLocation defines equality.
                if (location == value)
                {
                    return;
                }

                RaisePropertyChanging(LocationPropertyName);

                location = value;

                RaisePropertyChanged(LocationPropertyName);
            }
        }
        #endregion

        #region Metar
        public const String MetarPropertyName = "Metar";
        private String metar = String.Empty;
        public String Metar
        {
            get
            {
                return metar;
            }

            set
            {
                if (metar == value)
                {
                    return;
                }

                RaisePropertyChanging(MetarPropertyName);

                metar = value;

                RaisePropertyChanged(MetarPropertyName);
            }
        }
        #endregion

        public const String WeatherDataPropertyName = "WeatherData";
        /// <summary>
        /// The static altitude list is initialised before any instance is created, so the capacity
        /// is its count, 13; the list itself starts empty.
        /// </summary>
        private List<WeatherLayerData> weatherData = new List<WeatherLayerData>(WeatherLayerAltitudes.Count);
        /// <summary>
        /// Shared by every station and mutable; changing it later does not change the capacity of
        /// lists already created.
        /// </summary>
        public static List<Double> WeatherLayerAltitudes = new List<Double> 
            {
                0,
                3000,
                6000,
                9000,
                12000,
                18000,
                24000,
                30000,
                34000,
                39000,
                44000,
                49000,
                56000
            };
        public List<WeatherLayerData> WeatherData
        {
            get
            {
                return weatherData;
            }

            set
            {
                // Only replacing the list raises events; adding or changing entries in the current
                // list does not.
                if (weatherData == value)
                {
                    return;
                }

                RaisePropertyChanging(WeatherDataPropertyName);

                weatherData = value;

                RaisePropertyChanged(WeatherDataPropertyName);
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// A new grid is built on each read, so every caller gets its own element. Its four rows
        /// are sized to their content.
        /// </summary>
        public FrameworkElement ToolTip
        {
             get
            {
                Grid tipGrid = new Grid();
                for (Int32 rowNumber = 0; rowNumber < 4; rowNumber++)
                {
                    tipGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                }

                // No row is set, so this lands in row 0. For id "ABCD" and name "Field" it reads
                // "ABCD - Field"; a blank name shows the id alone.
                TextBlock tipText = new TextBlock()
                {
                    Text = string.Format("{0}", id) + (String.IsNullOrWhiteSpace(name) ? String.Empty : string.Format(" - {0}", name)),
                    FontWeight = FontWeights.Bold,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Margin = new Thickness(5)
                };
                tipGrid.Children.Add(tipText);

                // Long METAR text wraps at 300 device-independent units wide.
                tipText = new TextBlock()
                {
                    Text = metar,
                    Margin = new Thickness(5, 0, 5, 0),
                    TextWrapping = TextWrapping.Wrap,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MaxWidth = 300
                };
                tipText.SetValue(Grid.RowProperty, 1);
                tipGrid.Children.Add(tipText);

                // A Telerik menu item with IsSeparator set draws the dividing line in row 2.
                Telerik.Windows.Controls.RadMenuItem separator = new Telerik.Windows.Controls.RadMenuItem()
                {
                    IsSeparator = true,
                    Margin=new Thickness(5)
                };
                separator.SetValue(Grid.RowProperty, 2);
                tipGrid.Children.Add(separator);


                // Only the hint text is shown here; this class has no right-click handling of its
                // own.
                tipText = new TextBlock()
                {
                    Text = "Right click to copy METAR to clipboard",
                    Margin = new Thickness(5, 0, 5, 5),
                    TextWrapping = TextWrapping.Wrap,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    MaxWidth = 300
                };
                tipText.SetValue(Grid.RowProperty, 3);
                tipGrid.Children.Add(tipText);

                return tipGrid;

            }
        }

        #endregion
    }
}
