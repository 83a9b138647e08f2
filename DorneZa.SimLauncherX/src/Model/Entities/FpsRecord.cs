/*
 * Holds one sample of performance readings (frame rate, virtual memory, CPU, GPU load, GPU memory
 * and time) together with the aircraft's position, and can render them as a tooltip. The six
 * readings are plain properties that raise no notifications. Annotation, Location, Heading,
 * MagneticVariation, GroundSpeed and ToolTip go through ObservableObject and raise
 * PropertyChanging, then PropertyChanged, only when the new value differs. The ToolTip getter
 * builds a fresh WPF Grid from the current field values on every read, so any change shows up at
 * the next read.
 */
using GalaSoft.MvvmLight;
using DorneZa.Utilities;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DorneZa.SimLauncherX.Model.Entities
{
    public class FpsRecord : ObservableObject, ILocation
    {
        private double fps;
        private double virtualMemory;
        private double cpuUsage;
        private double gpuLoad;
        private double gpuMemoryLoad;
        private double time;

        /// <summary>
        /// Starts as a real instance rather than null because the ToolTip getter reads
        /// location.AltitudeInFeet directly.
        /// </summary>
        GeoLocation location = new GeoLocation();

        /// <summary>
        /// Setting this or the other plain readings raises no change event, so a bound view sees a
        /// new value only when it re-reads the record.
        /// </summary>
        public double Fps
        {
            get { return fps; }
            set { fps = value; }
        }
        public double VirtualMemory
        {
            get { return virtualMemory; }
            set { virtualMemory = value; }
        }
        public double CpuUsage
        {
            get { return cpuUsage; }
            set { cpuUsage = value; }
        }
        public double GpuLoad
        {
            get { return gpuLoad; }
            set { gpuLoad = value; }
        }
        public double GpuMemoryLoad
        {
            get { return gpuMemoryLoad; }
            set { gpuMemoryLoad = value; }
        }
        public double Time
        {
            get { return time; }
            set { time = value; }
        }
        /// <summary>
        /// Passed to the Raise calls so that bindings on Annotation are notified; it must match the
        /// property name or listeners will not react.
        /// </summary>
        public const string AnnotationPropertyName = "Annotation";

        private string annotation = null;

        /// <summary>
        /// Sets and gets the Annotation property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string Annotation
        {
            get
            {
                return annotation;
            }

            set
            {
                // An unchanged value returns early, so repeated assignments raise no events.
                if (annotation == value)
                {
                    return;
                }

                // Changing fires before the field is written and Changed fires after it, so
                // listeners see the old value and then the new one.
                RaisePropertyChanging(AnnotationPropertyName);
                annotation = value;
                RaisePropertyChanged(AnnotationPropertyName);
            }
        }

        #region ILocation Members

        public const string LocationPropertyName = "Location";
        public GeoLocation Location
        {
            get
            {
                return location;
            }

            set
            {
                // When the same value is assigned again, no events fire; otherwise listeners are
                // told before and after the swap.
                if (location == value)
                {
                    return;
                }

                RaisePropertyChanging(LocationPropertyName);
                location = value;
                RaisePropertyChanged(LocationPropertyName);
            }
        }

        public const string HeadingPropertyName = "Heading";
        private double heading;
        public double Heading
        {
            get
            {
                return heading;
            }

            set
            {
                // Plain double equality: assigning NaN twice still raises events, because NaN
                // never equals itself.
                if (heading == value)
                {
                    return;
                }

                RaisePropertyChanging(HeadingPropertyName);
                heading = value;
                RaisePropertyChanged(HeadingPropertyName);
            }
        }

        /// <summary>
        /// MagneticVariation is stored and notified, but the tooltip below does not show it.
        /// </summary>
        public const string MagneticVariationPropertyName = "MagneticVariation";
        private double magneticVariation;
        public double MagneticVariation
        {
            get
            {
                return magneticVariation;
            }

            set
            {
                if (magneticVariation == value)
                {
                    return;
                }

                RaisePropertyChanging(MagneticVariationPropertyName);
                magneticVariation = value;
                RaisePropertyChanged(MagneticVariationPropertyName);
            }
        }

        public const string GroundSpeedPropertyName = "GroundSpeed";
        private double groundSpeed;
        public double GroundSpeed
        {
            get
            {
                return groundSpeed;
            }

            set
            {
                if (groundSpeed == value)
                {
                    return;
                }

                RaisePropertyChanging(GroundSpeedPropertyName);
                groundSpeed = value;
                RaisePropertyChanged(GroundSpeedPropertyName);
            }
        }

        #endregion

        public const string ToolTipPropertyName = "ToolTip";
        private FrameworkElement toolTip = null;
        /// <summary>
        /// Each read returns a new element, so the caller can place it without detaching an earlier
        /// tooltip.
        /// </summary>
        public FrameworkElement ToolTip
        {
            get
            {
                var grid = new Grid();
                // Nine auto-sized rows give one row per label/value pair, and two auto-sized
                // columns each fit their widest entry.
                for (int i = 0; i < 9; i++)
                    grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                for (int i = 0; i < 2; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });

                // Labels take column 0 by default since no column is set, and the right margin of
                // 5 keeps them apart from the values.
                var textBlock = new TextBlock() { Text = "Time:", Margin = new Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 0);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = "FPS:", Margin = new Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 1);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = "VAS:", Margin = new Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 2);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = "CPU:", Margin = new Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 3);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = "GPU:", Margin = new Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 4);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = "GPU memory:", Margin = new Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 5);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = "Altitude:", Margin = new Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 6);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = "Heading:", Margin = new Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 7);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = "Ground speed:", Margin = new Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 8);
                grid.Children.Add(textBlock);
                
                // Values go in column 1, right-aligned so that their digits line up; for example,
                // time 12.345 is shown as "12.3 s".
                textBlock = new TextBlock() { Text = string.Format("{0:F1} s", time), HorizontalAlignment = HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 0);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = string.Format("{0:F1}", fps), HorizontalAlignment = HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 1);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);
                // F2 keeps two decimals, so 1234.5 becomes "1234.50 (MB)".
                textBlock = new TextBlock() { Text = string.Format("{0:F2} (MB)", virtualMemory), HorizontalAlignment = HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 2);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = string.Format("{0:F2} %", cpuUsage), HorizontalAlignment = HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 3);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = string.Format("{0:F2} %", gpuLoad), HorizontalAlignment = HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 4);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);
                textBlock = new TextBlock() { Text = string.Format("{0:F2} %", gpuMemoryLoad), HorizontalAlignment = HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 5);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);
                // F0 rounds to a whole number, so 10499.6 is shown as "10500 ft".
                textBlock = new TextBlock() { Text = string.Format("{0:F0} ft", location.AltitudeInFeet), HorizontalAlignment = HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 6);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);
                // The custom format "000" rounds and pads to three digits, so 7.4 becomes "007"
                // and 359.6 becomes "360", followed by the character with code 176.
                textBlock = new TextBlock() { Text = string.Format("{0:000}" + Convert.ToChar(176), heading), HorizontalAlignment = HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 7);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);
                // F0 rounds, so 251.6 is shown as "252 knots".
                textBlock = new TextBlock() { Text = string.Format("{0:F0} knots", groundSpeed), HorizontalAlignment = HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 8);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                return grid;
            }
            // Assigning the same reference is a no-op; a different one raises the change pair, so
            // bound views re-read the getter and get a freshly built grid.
            set
            {
                if (toolTip == value)
                {
                    return;
                }

                RaisePropertyChanging(ToolTipPropertyName);
                toolTip = value;
                RaisePropertyChanged(ToolTipPropertyName);
            }
        }
    }
}
