/*
 * Holds a named map point with coordinates, an ID and a description, and builds its own WPF
 * tooltip. Coordinates live in the latitude and longitude fields; Location wraps them in a
 * GeoLocation built on first read and reused afterward, and assigning Location copies its
 * coordinates back into those fields. The ID is trimmed and uppercased on assignment and then
 * checked by Validate, which records errors through the base class's error store that IsValid
 * reads. ToolTip stacks the placemark's own grid above any aircraft grid the location supplies.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using DorneZa.SimLauncherX.Common;
using DorneZa.Utilities;
using Telerik.Windows.Controls;

#endregion

// ReSharper disable CheckNamespace

namespace DorneZa.SimLauncherX.Model.Common
{
    public class Placemark : ObservableINotifyDataErrorInfoObject, ILocation
    {
        private string id = string.Empty;
        private string description = string.Empty;

        public Placemark()
        {
            ;
        }

        /// <summary>
        /// Seeds the coordinate fields from a non-null location so Latitude and Longitude agree
        /// with it; with a null location they stay 0 and the Location getter later builds a
        /// GeoLocation at 0,0. The id and description are stored as given, without the trimming,
        /// uppercasing or validation the property setters apply.
        /// </summary>
        public Placemark(GeoLocation location, string id, string description)
        {
            this.location = location;
            if (location != null)
            {
                latitude = location.Latitude;
                longitude = location.Longitude;
            }
            this.id = id;
            this.description = description;
        }

        #region Location

        public const string LocationPropertyName = "Location";
        private GeoLocation location;

        [XmlIgnore]
        public GeoLocation Location
        {
            // Once built or assigned, the cached object is returned as is, so later writes to
            // Latitude or Longitude are not reflected here.
            get { return location ?? (location = new GeoLocation(latitude, longitude)); }

            set
            {
                if (location == value) return;

                RaisePropertyChanging(LocationPropertyName);
                location = value;
                if (location != null)
                {
                    // These property setters only store the values, so no coordinate change
                    // notifications are raised alongside the Location one.
                    Latitude = location.Latitude;
                    Longitude = location.Longitude;
                }
                RaisePropertyChanged(LocationPropertyName);
            }
        }

        public double Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }
        private double latitude;

        public double Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }
        private double longitude;

        [XmlIgnore]
        public double Heading { get; set; }

        [XmlIgnore]
        public double MagneticVariation { get; set; }

        #endregion

        #region Id

        public const string IdPropertyName = "Id";

        public string Id
        {
            get { return id; }
            set
            {
                if (id == value) return;

                RaisePropertyChanging(IdPropertyName);
                // Stored normalised, so ' ab1 ' becomes 'AB1', and that normalised value is what
                // Validate checks.
                id = value.Trim().ToUpper();
                Validate();
                RaisePropertyChanged(IdPropertyName);
            }
        }

        #endregion Id

        #region Description

        public const string DescriptionPropertyName = "Description";

        public string Description
        {
            get { return description; }
            set
            {
                if (description == value) return;

                RaisePropertyChanging(DescriptionPropertyName);
                description = value.Trim();
                RaisePropertyChanged(DescriptionPropertyName);
            }
        }

        #endregion

        /// <summary>
        /// Reflects only errors recorded so far; the constructor does not call Validate, so a
        /// placemark created that way has no ID errors recorded until Id is set or Validate is
        /// called.
        /// </summary>
        public bool IsValid()
        {
            return !HasErrors;
        }

        [XmlIgnore]
        private Grid BasicToolTip
        {
            get
            {
                Grid grid = new Grid();
                // Four auto-height rows hold the title, description, separator and drag hint; the
                // two columns join the shared-size groups ToolTipColumn_0 and ToolTipColumn_1 so
                // they size together with matching columns inside the scope that ToolTip sets up.
                for (int i = 0; i < 4; i++) grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                for (int i = 0; i < 2; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto), SharedSizeGroup = string.Format("ToolTipColumn_{0}", i.ToString()) });

                TextBlock textBlock = new TextBlock { Text = string.Format("Placemark {0}", Id), FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center };
                textBlock.SetValue(Grid.ColumnSpanProperty, int.Parse("2"));
                grid.Children.Add(textBlock);

                textBlock = new TextBlock
                {
                    Text = "Description:",
                    Margin = new Thickness(0, 0, 5, 0),
                    VerticalAlignment = VerticalAlignment.Top
                };
                textBlock.SetValue(Grid.RowProperty, 1);
                grid.Children.Add(textBlock);

                // Text wraps at a maximum width of 200 units, so a long description grows downward
                // rather than widening the tooltip.
                textBlock = new TextBlock
                {
                    Text = description,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Top,
                    TextWrapping = TextWrapping.Wrap,
                    MaxWidth = 200
                };
                textBlock.SetValue(Grid.RowProperty, 1);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                RadMenuItem separatorLine = new RadMenuItem { IsSeparator = true };
                separatorLine.SetValue(Grid.RowProperty, 2);
                separatorLine.SetValue(Grid.ColumnSpanProperty, 2);
                grid.Children.Add(separatorLine);

                textBlock = new TextBlock { Text = "Click to drag to new location", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Left };
                textBlock.SetValue(Grid.RowProperty, 3);
                textBlock.SetValue(Grid.ColumnSpanProperty, 2);
                grid.Children.Add(textBlock);

                return grid;
            }
        }

        [XmlIgnore]
        public FrameworkElement ToolTip
        {
            get
            {
                // A new element tree is built on every read; marking the panel as a shared-size
                // scope lets the column groups named in BasicToolTip size together across its
                // children.
                StackPanel stackpanel = new StackPanel();
                Grid.SetIsSharedSizeScope(stackpanel, true);
                Grid grid = BasicToolTip;
                stackpanel.Children.Add(grid);
                Grid aircraftInfo = Location.GetUserAircraftToolTip();
                if (aircraftInfo != null) stackpanel.Children.Add(aircraftInfo);
                return stackpanel;
            }
        }

        public Placemark Clone()
        {
            // Shallow copy: the clone shares the same GeoLocation instance, while the strings and
            // doubles are copied by value.
            return MemberwiseClone() as Placemark;
        }

        #region Validate

        public void Validate()
        {
            List<string> idErrors = new List<string>();

            // Whitespace-only counts as empty, and length is checked only for non-empty IDs:
            // 'ABCDEF' (6 characters) fails, 'ABCDE' passes.
            if (string.IsNullOrWhiteSpace(id))
            {
                idErrors.Add("ID cannot be empty");
            }
            else if (id.Length > 5)
            {
                idErrors.Add("Maximum length for ID is 5");
            }

            SetErrors(IdPropertyName, idErrors);
        }

        #endregion

    }
}
